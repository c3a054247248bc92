using UnityEngine;

public class SummonBt : MonoBehaviour
{
}
