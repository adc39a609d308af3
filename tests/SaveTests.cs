/*
 * Round-trips a save slot through disk. Build makes one object holding Settings, SaveSystem and
 * Progress, with two items and two checkpoints. The tests mark progress, write slot 1, rebuild the
 * scene and read it back, then delete the file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Scene
{
    static (SaveSystem, Progress) Build()
    {
        SaveSystem sys = null; Progress progress = null;
        EngineLoop.Build(() =>
        {
            var go = Make("Save", null, typeof(Settings), typeof(SaveSystem), typeof(Progress));
            sys = go.GetComponent<SaveSystem>();
            progress = go.GetComponent<Progress>();
            progress.inventory = new[] { new Item { index = 0, item = "cuffs" }, new Item { index = 1, item = "gun" } };
            progress.checkpoints = new[] { new CheckPoint { checkpoint = "a" }, new CheckPoint { checkpoint = "b" } };
        });
        return (sys, progress);
    }

    [Fact]
    public void SavedProgressComesBackAndDeleteRemovesTheFile()
    {
        var (sys, progress) = Build();
        sys.currentSaveId = 1;
        progress.SetInventory(1, true);
        progress.SetCheckpoint(0, true);
        progress.SaveProgress();
        sys.Save();
        string file = Application.persistentDataPath + "/LookAtDatFile1.dat";
        Assert.True(File.Exists(file));

        // The rebuilt pair gets a fresh Progress with every flag off, so the asserts below can
        // only pass on what Load read from the file.
        EngineLoop.Reset();
        (sys, progress) = Build();
        sys.currentSaveId = 1;
        Assert.True(sys.Load());
        progress.LoadProgress();
        Assert.True(progress.inventory[1].active);
        Assert.False(progress.inventory[0].active);
        Assert.True(progress.checkpoints[0].completed);

        // ClearProgress resets only the in-memory flags. The file goes only with
        // DeleteCurrentSave, and after that Load reports failure.
        progress.ClearProgress();
        Assert.False(progress.inventory[1].active);
        sys.DeleteCurrentSave();
        Assert.False(File.Exists(file));
        Assert.False(sys.Load());
    }

    [Fact]
    public void LoadOfASlotWithNoFileFailsAndKeepsTheSlot()
    {
        var (sys, _) = Build();
        var kept = new SaveGame { saveId = 2 };
        sys.saves[2] = kept;
        // A failed load of slot 2 must leave the entry already in saves untouched: the same
        // instance, not a replacement.
        Assert.False(sys.Load(2));
        Assert.Same(kept, sys.saves[2]);
    }
}
