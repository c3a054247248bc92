using UnityEngine;

public class NationalityFlag : MonoBehaviour
{
}
