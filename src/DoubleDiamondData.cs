using UnityEngine;

public class DoubleDiamondData
{
}
