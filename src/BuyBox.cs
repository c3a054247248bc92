using UnityEngine;

public class BuyBox : MonoBehaviour
{
}
