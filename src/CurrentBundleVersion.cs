/*
 * Reads the "version" text resource once, in the static constructor that runs on first access to
 * Version or Code, taking the trimmed first line as the version string and the second line as an
 * integer code.
 */
using UnityEngine;

public static class CurrentBundleVersion {
    public static readonly string Version;
    public static readonly int Code;

    static CurrentBundleVersion() {        
        string[] versionReaults = Resources.Load<TextAsset>("version").text.Split('\n');
        Version = versionReaults[0].Trim();
        // Trim also drops the '\r' of CRLF files. A missing resource, a single line or a
        // non-integer second line makes the type initializer throw, and every later access to the
        // class then fails with TypeInitializationException.
        Code = int.Parse(versionReaults[1].Trim());                
    }
}
