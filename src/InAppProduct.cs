using UnityEngine;

public class InAppProduct
{
}
