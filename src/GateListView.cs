using UnityEngine;

public class GateListView : MonoBehaviour
{
}
