using UnityEngine;

public class ButtonSummonLegendrary : MonoBehaviour
{
}
