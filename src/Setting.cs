/*
 * Base for a setting that subclasses can revert or save.
 */
using UnityEngine;

public abstract class Setting : MonoBehaviour
{
    public abstract void OnRevert();

    public abstract void OnSave();
}
