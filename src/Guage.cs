using UnityEngine;

public class Guage : MonoBehaviour
{
}
