using UnityEngine;

public class DialogBuy : MonoBehaviour
{
}
