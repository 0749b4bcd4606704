using UnityEngine;

/// <summary>
/// A screen whose texts follow the language setting.
/// </summary>
public abstract class MultiLangGui : MonoBehaviour
{
    public abstract void RefreshLang();
}
