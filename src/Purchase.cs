using UnityEngine;

public class Purchase
{
}
