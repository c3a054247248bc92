using UnityEngine;

public class BrivaNiaShop
{
}
