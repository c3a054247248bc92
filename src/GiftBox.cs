using UnityEngine;

public class GiftBox
{
}
