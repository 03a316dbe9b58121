// One short test a job, through the scenes that the example host registers.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the engine's stand-in holds shared state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before every test: scenes are registered
    /// again and the saved prefs, file included, are cleared.
    /// </summary>
    public JobTests()
    {
        Program.Register();
        PlayerPrefs.DeleteAll();
    }

    // opens a scene as the host does, with its first frame
    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        // The empty line runs one frame, so each script's Start has run before the asserts.
        Program.Run("");
    }

    static T Find<T>() => Player.Behaviours().OfType<T>().SingleOrDefault();

    /// <summary>
    /// The preview is the only zombie script in the menu scene, since the prefabs sit outside it.
    /// </summary>
    static string Preview() => Find<zombie>().gameObject.name;

    [Fact]
    public void OpeningTheShopOnAFreshSave()
    {
        Open("menu");
        mainManage shop = Find<mainManage>();
        zombie preview = Find<zombie>();
        // On a fresh save the shop is expected to store level 1 and show 0 coins.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal("0", shop.coinText.text);
        Assert.Equal("walker(Clone)", preview.gameObject.name);
        Assert.Equal(shop.createPoint.position, preview.transform.position);
        Assert.Same(shop.target, preview.target);
        Assert.NotNull(preview.transform.Find("Birth_fx(Clone)"));
        // Walker, with factor 1, shows its skill and the base prices 10, 10 and 50.
        Assert.Equal(new[] { "Bite", "10", "10", "50" },
            new[] { shop.skillText, shop.pieceTextLife, shop.pieceTextAtk, shop.pieceTextSpeed }.Select(t => t.text));
        Assert.True(shop.propertyUI.activeSelf);
        Assert.False(shop.lockText.activeSelf);
    }

    [Fact]
    public void BrowsingWrapsAroundAndShowsTheLock()
    {
        Open("menu");
        mainManage shop = Find<mainManage>();
        // Going back from the first zombie wraps to brute, which needs level 3: upgrades hide, the
        // lock shows, and its null skill shows as empty.
        Program.Run("btnPrevious");
        Assert.Equal("brute(Clone)", Preview());
        Assert.True(shop.lockText.activeSelf);
        Assert.False(shop.propertyUI.activeSelf);
        Assert.Equal("Unlock at the third level 3", shop.unlockText.text);
        Assert.Equal("", shop.skillText.text);
        Program.Run("btnNext");
        Assert.Equal("walker(Clone)", Preview());
        // Exactly one birth effect remains after two moves, so each replaced preview must take its
        // effect with it.
        Assert.Single(Player.scene, g => g.name == "Birth_fx(Clone)");
        Assert.False(shop.lockText.activeSelf);
    }

    [Fact]
    public void LifeUpgradeChargesTheFlooredPriceForThisZombieOnly()
    {
        PlayerPrefs.SetInt("coin", 12);
        Open("menu");
        mainManage shop = Find<mainManage>();
        Program.Run("btnNext");
        Program.Run("btnUpgradeLife"); // 10 x 1.25 = 12.5, shown and charged as 12
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("zombieLifeLevel1"));
        Assert.Equal(0, PlayerPrefs.GetInt("zombieLifeLevel0"));
        Assert.Equal(0.1f, shop.lifeSlider.value);
        Assert.Equal("25", shop.pieceTextLife.text);
        Assert.True(shop.succesText.gameObject.activeSelf);
        Assert.Equal("Upgrade Success！", shop.succesText.text);
        // All 12 coins are spent, so the second try shows the no-money panel and the level stays
        // 1.
        Program.Run("btnUpgradeLife");
        Assert.True(shop.noMoneyUI.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("zombieLifeLevel1"));
    }

    [Fact]
    public void AttackUpgradeToLevelTenHidesItsPrice()
    {
        PlayerPrefs.SetInt("coin", 99);
        // Life already at 10 hides its price icon as soon as the menu opens.
        PlayerPrefs.SetInt("zombieLifeLevel0", 10);
        PlayerPrefs.SetInt("zombieAtkLevel0", 9);
        Open("menu");
        mainManage shop = Find<mainManage>();
        Assert.False(shop.pieceTextLife.transform.parent.gameObject.activeSelf);
        Program.Run("btnUpgradeAtk");
        Assert.True(shop.noMoneyUI.activeSelf);
        // Insert adds 1000 coins, making 1099; the text shows 999 afterwards, so the last attack
        // level costs 100.
        Program.Run("Insert");
        Program.Run("btnUpgradeAtk");
        Assert.Equal("999", shop.coinText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("zombieAtkLevel0"));
        Assert.Equal(1f, shop.atkSlider.value);
        Assert.False(shop.pieceTextAtk.transform.parent.gameObject.activeSelf);
        Assert.True(shop.succesText.gameObject.activeSelf);
        Program.Run("btnNext");
        // Runner's own attack level is still 0, so its price is 10 x 1.25 = 12.5, floored to 12.
        Assert.Equal("12", shop.pieceTextAtk.text);
    }

    [Fact]
    public void SpeedUpgradeServesEveryZombie()
    {
        // speedLevel is one key for all zombies: from 8 the upgrade costs 1000 - 550 = 450, then
        // runner pays the shown 500 with no 1.25 factor.
        PlayerPrefs.SetInt("speedLevel", 8);
        Open("menu");
        mainManage shop = Find<mainManage>();
        Program.Run("btnUpgradeSpeed");
        Assert.True(shop.noMoneyUI.activeSelf);
        Program.Run("Insert");
        Program.Run("btnUpgradeSpeed");
        Assert.Equal(550, PlayerPrefs.GetInt("coin"));
        Assert.Equal("500", shop.pieceTextSpeed.text);
        Program.Run("btnNext");
        Program.Run("btnUpgradeSpeed");
        Assert.Equal("50", shop.coinText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("speedLevel"));
        Assert.Equal(1f, shop.speedSlider.value);
        Assert.False(shop.pieceTextSpeed.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Open("menu");
        Program.Run("btnPlay");
        Assert.Equal("game", Player.sceneName);
        Assert.Null(Find<mainManage>());
    }

    [Fact]
    public void InsertAddsCoinsAndDeleteWipesTheSave()
    {
        Open("menu");
        Program.Run("Insert");
        Assert.Equal("1000", Find<mainManage>().coinText.text);
        Assert.Equal(1000, PlayerPrefs.GetInt("coin"));
        Program.Run("Delete");
        Open("menu");
        Assert.Equal("0", Find<mainManage>().coinText.text);
    }

    [Fact]
    public void IntroLoadsTheSceneInCenaAndOpensTheSite()
    {
        Open("intro");
        StringWriter output = new StringWriter();
        // Output is captured to read what OpenURL prints for the site button.
        System.Console.SetOut(output);
        Program.Run("chamarsite");
        Assert.Contains("https://studio.example/", output.ToString());
        Program.Run("chamarjogo");
        Assert.Equal("menu", Player.sceneName);
        Assert.NotNull(Find<mainManage>());
    }

    [Fact]
    public void ExistTimeDestroysTheObjectAfterETime()
    {
        Open("game");
        // With the opening frame, about 1.94 s pass by here and about 2.06 s after the next wait;
        // the lifetime is expected to lie between.
        Program.Run("wait 1.9");
        Assert.NotNull(Find<existTime>());
        Program.Run("wait 0.1");
        Assert.Null(Find<existTime>());
    }

    [Fact]
    public void NameLabelFollowsItsTargetUntilItIsGone()
    {
        Open("game");
        name label = Find<name>();
        TextMesh text = label.transform.Find("nameText").gameObject.GetComponent<TextMesh>();
        Assert.Contains(text.color, label.colorList);
        Assert.Equal("Walker", text.text);
        // The label starts one unit before the walker on z and keeps that offset after the walker
        // moves and a frame runs.
        Assert.Equal(new Vector3(2, 0, 5), label.transform.position);
        label.parentObj.position = new Vector3(4, 1, 8);
        Program.Run("");
        Assert.Equal(new Vector3(4, 1, 7), label.transform.position);
        // Once its target is destroyed, one frame is expected to remove the label too.
        Object.Destroy(label.parentObj.gameObject);
        Program.Run("");
        Assert.Null(Find<name>());
    }
}
