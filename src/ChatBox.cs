using UnityEngine;

public class ChatBox : MonoBehaviour
{
}
