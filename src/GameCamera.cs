using UnityEngine;

public class GameCamera : MonoBehaviour
{
}
