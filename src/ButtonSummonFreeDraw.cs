using UnityEngine;

public class ButtonSummonFreeDraw : MonoBehaviour
{
}
