using UnityEngine;

public class InAppBar : MonoBehaviour
{
}
