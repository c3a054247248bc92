using UnityEngine;

public class NativePublisherPref : MonoBehaviour
{
}
