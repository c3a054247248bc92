using UnityEngine;

public class ChatUIListItem : MonoBehaviour
{
}
