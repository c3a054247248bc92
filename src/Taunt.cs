using UnityEngine;

public class Taunt
{
}
