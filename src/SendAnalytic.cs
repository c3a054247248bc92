using UnityEngine;

public class SendAnalytic
{
}
