using UnityEngine;

public class ArcaneListItem : MonoBehaviour
{
}
