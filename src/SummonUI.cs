using UnityEngine;

public class SummonUI : MonoBehaviour
{
}
