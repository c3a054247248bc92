using UnityEngine;

public class StarShow : MonoBehaviour
{
}
