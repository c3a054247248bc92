using UnityEngine;

public class SummonStoneBt : MonoBehaviour
{
}
