using UnityEngine;

public class UserDetails
{
}
