using UnityEngine;

public class SummonStage : MonoBehaviour
{
}
