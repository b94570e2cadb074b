// Stand-in for the Android permission plugin: the device's prompt, which grants what it is asked.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal Action<string> onGranted;

    /// <summary>
    /// This stub ignores the denied callback, because every requested permission is granted.
    /// </summary>
    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        onGranted = onGrantedCallback;
    }
}

public static class AndroidPermissionsManager
{
    internal static HashSet<string> granted = new HashSet<string>();

    public static bool IsPermissionGranted(string permissionName) => granted.Contains(permissionName);

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (string permission in permissionNames)
        {
            granted.Add(permission);
            callback.onGranted(permission);
        }
    }
}
