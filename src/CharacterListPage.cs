using UnityEngine;

public class CharacterListPage : MonoBehaviour
{
}
