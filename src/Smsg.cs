using UnityEngine;

public class Smsg
{
}
