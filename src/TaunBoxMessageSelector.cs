using UnityEngine;

public class TaunBoxMessageSelector : MonoBehaviour
{
}
