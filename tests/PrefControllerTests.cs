using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PrefControllerTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per test instance gives each run its own temp file, so no stale preferences
    /// carry over.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    /// <summary>
    /// File.Delete does not throw when the file was never created.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    [Fact]
    public void DefaultsBoolsAsOneOrZero_AndSaveWritesAtOnce()
    {
        Host.PrefsFile = prefs;
        Assert.Equal(7, PrefController.GetInt("missing", 7));
        Assert.True(PrefController.GetBool("missing", true));
        PrefController.SetBool("flag", true);
        // A true bool reads back as the int 1.
        Assert.Equal(1, PrefController.GetInt("flag"));
        // A plain SetBool call is expected to leave the file unwritten.
        Assert.False(File.Exists(prefs));
        // The extra true argument is expected to write the file at once.
        PrefController.SetBool("flag", false, true);
        Host.PrefsFile = prefs;
        Assert.False(PrefController.GetBool("flag", true));
    }
}
