using UnityEngine;

public class SummonStone : MonoBehaviour
{
}
