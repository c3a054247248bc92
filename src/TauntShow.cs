using UnityEngine;

public class TauntShow : MonoBehaviour
{
}
