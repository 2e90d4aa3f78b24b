/*
 * Loads the sanguo scene with fresh saves through Scenes.Load, advances it with the typed frames
 * command, then inspects the static manager instances and the scripts the scene created. These
 * tests run one at a time because parallelization is turned off for the assembly, so each test
 * sees only its own scene's statics.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: the sanguo scene loads its tables offline and reaches the title.</summary>
    public class StartTests
    {
        [Fact]
        public void SanguoStartsOfflineAndItsStageMapBuildsFromTheTables()
        {
            Scenes.Load("sanguo");
            Scenes.Run("frames 2");
            Assert.Empty(Scenes.Exceptions());
            var map = SanGuoManager.instance.gamedata.LoadMap(1);
            Assert.Equal(96, map.Count);
            Assert.True(Scenes.Script<LoadingManager>().Panels[0].activeInHierarchy);
        }

        [Fact]
        public void OfflineTablesAreReadFromTheManagerThatReceivedThem()
        {
            Scenes.Load("sanguo");
            Scenes.Run("frames 2");
            // The offline tables must be read from the SanGuoManager that received them, since no
            // MapEditorManager exists in this scene.
            Assert.Null(MapEditorManager.instance);
            Assert.NotNull(SanGuoManager.instance.resourcesMgr.GetConfig("jineng"));
            Assert.Equal(101, SanGuoManager.instance.gamedata.getVersionInfo(101).version);
        }

        [Fact]
        public void TheIntroIconFadesInOnceAndStaysOpaque()
        {
            Scenes.Load("sanguo");
            LoadingManager loading = Scenes.Script<LoadingManager>();
            loading.PlayerGameAnimator4();
            // After the fade is started once and sixty frames have passed, alpha must be exactly
            // 1.
            Scenes.Run("frames 60");
            Assert.Equal(1f, loading.IntroduceIcon.color.a);
        }

        [Fact]
        public void VersionCheckAlertsOnlyWhenTheTableDiffers()
        {
            Scenes.Load("sanguo");
            Scenes.Run("frames 2");
            Assert.False(SanGuoManager.instance.alertManager.gameObject.activeSelf && SanGuoManager.instance.alertManager.tip.text.Length > 0);

            // The saved callback runs before Play.Load, so the scene starts with 100 stored under
            // "version", and only this run expects the alert to be open with its tip.
            Scenes.Load("sanguo", () => PlayerPrefs.SetInt("version", 100));
            Scenes.Run("frames 2");
            Assert.Equal("当前版本为最新版本。", SanGuoManager.instance.alertManager.tip.text);
            Assert.True(SanGuoManager.instance.alertManager.gameObject.activeInHierarchy);
        }
    }
}
