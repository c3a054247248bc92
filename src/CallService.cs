using UnityEngine;

public class CallService
{
}
