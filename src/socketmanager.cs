using UnityEngine;

public class socketmanager : MonoBehaviour
{
}
