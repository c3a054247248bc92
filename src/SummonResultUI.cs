using UnityEngine;

public class SummonResultUI : MonoBehaviour
{
}
