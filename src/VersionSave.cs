/*
 * Holds a save's data version; VersionUpgrade is true when it differs from the current version in
 * any part.
 */
using System;
using UnityEngine;

[Serializable]
public class VersionSave
{
    public DataVersion version = CurrentVersion.Build();

    public bool VersionUpgrade()
    {
        return !version.Check(CurrentVersion.Build());
    }
}
