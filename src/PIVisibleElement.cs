using UnityEngine;

/// <summary>
/// Something drawn whose colour can be read and set, whatever renders it.
/// </summary>
public abstract class PIVisibleElement : MonoBehaviour
{
	public abstract Color PColor { get; set; }
}
