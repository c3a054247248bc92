using UnityEngine;

public class CRC32
{
}
