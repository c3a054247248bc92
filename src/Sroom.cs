using UnityEngine;

public class Sroom
{
}
