using UnityEngine;

public class OptionSetting
{
}
