/*
 * Runs a zombie selection and upgrade screen that keeps coins and upgrade levels in PlayerPrefs
 * under the keys "coin", "level", "speedLevel", "zombieLifeLevel" plus index and "zombieAtkLevel"
 * plus index. Start builds the price tables, seeds first-run keys and loads coins before calling
 * check and checkSpeed, which both index those tables. The buttons change zombieNum or an upgrade
 * level, save it, and then call check or checkSpeed again. Those two methods re-read the levels
 * from PlayerPrefs and rebuild the preview, sliders, price labels and lock panel. check also shows
 * the lock panel, instead of the upgrade panel, when the zombie's unlock level is above the saved
 * level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class mainManage : MonoBehaviour {

    public Text coinText;//硬币数量显示

    public Text pieceTextAtk;//碎片数量(攻击力升级)
    public Text pieceTextLife;//碎片数量（生命值升级）
    public Text pieceTextSpeed;//碎片数量（速度升级）

    public Text succesText;//成功升级提示
    public Text skillText;//技能的文本
    public string[] skillStr;//僵尸的技能文本

    public Text unlockText;//解锁提示文本

    /// <summary>
    /// Inspector values in these three tables are replaced by countCheck at Start. Entry i is the
    /// price of going from level i to level i+1.
    /// </summary>
    public int[] pieceCountSpeed;//速度升级所需碎片表
    public int[] pieceCountLife;//生命升级所需碎片表
    public int[] pieceCountAtk;//攻击升级所需碎片表

    /// <summary>
    /// This factor scales the life and attack prices of the zombie at the same index. It needs an
    /// entry for every index of zombieObj.
    /// </summary>
    public float[] zombieXS;//僵尸生命值和攻击值的倍数表

    //UI进度条
    public Slider lifeSlider;
    public Slider atkSlider;
    public Slider speedSlider;

    //僵尸的预制体数组
    public GameObject[] zombieObj;
    public GameObject propertyUI;//属性UI

    public GameObject lockText;//没有解锁的UI

    public GameObject noMoneyUI;//没有足够硬币的时候弹出提示框

    /// <summary>
    /// Starts at 0 and indexes zombieObj, skillStr, zombieXS and zombieUnlockLevel together. Each
    /// of those arrays must be at least as long as zombieObj.
    /// </summary>
    int zombieNum;//当前僵尸数组中索引的僵尸

    [HideInInspector]
    public int coinCount;//硬币的数量
    /// <summary>
    /// A zombie can be upgraded when its entry is at most level.
    /// </summary>
    public int[] zombieUnlockLevel;//解锁僵尸的等级

    public Transform createPoint;//僵尸生成点
    public Transform target;//僵尸目标点

    /// <summary>
    /// A value of 0 can only mean the key is missing, because GetInt returns 0 for a missing key
    /// and Start then stores 1.
    /// </summary>
    int level;//表示当前解锁的僵尸的等级表
    /// <summary>
    /// The single preview instance; check destroys it before spawning the next one.
    /// </summary>
    GameObject zombieTemp;//僵尸的预制体的缓存

    //僵尸的属性的升级
    int zombieLifeLevel;
    int zombieAtkLevel;
    /// <summary>
    /// One speed level is shared by all zombies, under a key with no index.
    /// </summary>
    int speedLevel;

    //实现免费加宝石的内容
    public int freeCoinCount;//免费加宝石数量
    public GameObject[] freeCoinBtn;//免费加宝石按钮
    public Text[] freeCoinText;//免费加宝石按钮上的文字

    /// <summary>
    /// 方法：初始化所有升级需要的全部碎片表（固定的表示价格）
    /// </summary>
    void countCheck()
    {
        // Ten entries cover levels 0 to 9; at level 10 no price is shown.
        pieceCountSpeed = new int[10];
        pieceCountLife = new int[10];
        pieceCountAtk = new int[10];


        //速度升级所需的碎片
        pieceCountSpeed[0] = 50;
        // Speed prices rise by 50, so going from level 3 to level 4 costs pieceCountSpeed[3] =
        // 200.
        pieceCountSpeed[1] = 100;
        pieceCountSpeed[2] = 150;
        pieceCountSpeed[3] = 200;
        pieceCountSpeed[4] = 250;
        pieceCountSpeed[5] = 300;
        pieceCountSpeed[6] = 350;
        pieceCountSpeed[7] = 400;
        pieceCountSpeed[8] = 450;
        pieceCountSpeed[9] = 500;

        //生命升级所需的碎片
        pieceCountLife[0] = 10;
        pieceCountLife[1] = 20;
        pieceCountLife[2] = 30;
        pieceCountLife[3] = 40;
        pieceCountLife[4] = 50;
        pieceCountLife[5] = 60;
        pieceCountLife[6] = 70;
        pieceCountLife[7] = 80;
        pieceCountLife[8] = 90;
        pieceCountLife[9] = 100;


        //攻击升级所需的碎片
        pieceCountAtk[0] = 10;
        pieceCountAtk[1] = 20;
        pieceCountAtk[2] = 30;
        pieceCountAtk[3] = 40;
        pieceCountAtk[4] = 50;
        pieceCountAtk[5] = 60;
        pieceCountAtk[6] = 70;
        pieceCountAtk[7] = 80;
        pieceCountAtk[8] = 90;
        pieceCountAtk[9] = 100;
    }


    void Start () {

        //初始化价格
        countCheck();

        //读取当前解锁关卡
        level = PlayerPrefs.GetInt("level");


        //如果没有数据则初始化数据
        if (level == 0)
        {
            // Storing 1 makes every zombie whose unlock level is 1 usable on a first run.
            PlayerPrefs.SetInt("level", 1);
            level = 1;
        }

        //如果初始时僵尸数组里地图的内容为0的时候就让他为1，这样就不会被认为是没有解锁
        if (PlayerPrefs.GetInt("zombie0")==0)
        {
            // Seeds the first zombie's key with 1 when it reads 0, the default for a missing key.
            PlayerPrefs.SetInt("zombie0", 1);
        }


        //获取硬币
        coinCount = PlayerPrefs.GetInt("coin");

        //显示硬币
        coinText.text = (coinCount).ToString();


        //检测当前僵尸的属性升级
        check();

        //检测当前速度的升级
        checkSpeed();
    }




    /// <summary>
    /// （按钮方法）升级速度
    /// </summary>
    public void btnUpgradeSpeed()
    {
        //如果小于升级所需的价格则无法升级
        if (coinCount >= pieceCountSpeed[speedLevel])
        {//大于的时候就可以升级
            // The price is read before speedLevel is raised, so the player pays for the current
            // level; level 2 costs 150.
            coinCount -= pieceCountSpeed[speedLevel];//减少硬币的价格

            //存储数据
            PlayerPrefs.SetInt("coin", coinCount);

            //刷新文本显示
            coinText.text = (coinCount).ToString();

            //给出升级成功提示
            succesText.text = ("Upgrade Success！");
            // Turning the text off first makes the next SetActive(true) a real off-to-on change,
            // even when the text is already showing.
            succesText.gameObject.SetActive(false);//这里会出现残影，是过程特效
            succesText.gameObject.SetActive(true);//投影的显示

            // The new level must be saved before checkSpeed runs, because checkSpeed overwrites
            // speedLevel from PlayerPrefs.
            speedLevel += 1;

            //保存速度等级
            PlayerPrefs.SetInt("speedLevel", speedLevel);

            //刷新当前的速度升级检测
            checkSpeed();
        }
        else
        {//反之所需的硬币不足

            //提示没有足够的硬币
            noMoneyUI.SetActive(true);
        }
    }

    /// <summary>
    /// 方法（内置，不让外界访问）刷新检测速度升级状态
    /// </summary>
    void checkSpeed()
    {
        //读取速度升级等级
        speedLevel = PlayerPrefs.GetInt("speedLevel");

        //刷新速度进度条
        speedSlider.value = 0.1f * speedLevel;

        //如果等级大于等于10的时候就关闭升级碎片的图标
        if (speedLevel >= 10)
        {
            // Level 10 is the top, so the price badge is hidden. Below it, the slider shows 0.1
            // per level, and level 4 gives 0.4.
            pieceTextSpeed.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            //反之就显示图标
            pieceTextSpeed.transform.parent.gameObject.SetActive(true);
            //然后显示碎片的升级等级价格
            pieceTextSpeed.text = (pieceCountSpeed[speedLevel]).ToString();
        }
        

        
    }


    /// <summary>
    /// （按钮方法）上一个僵尸
    /// </summary>
    public void btnPrevious()
    {
        //让僵尸减1表示前一个僵尸
        zombieNum -= 1;
        // Wraps from the first zombie to the last one; with 3 prefabs, index 0 goes to 2.
        if (zombieNum<0)
        {
            zombieNum = zombieObj.Length - 1;
        }

        //检测当前僵尸的属性升级
        check();
    }



    /// <summary>
    /// （按钮方法）下一个僵尸
    /// </summary>
    public void btnNext()
    {

        zombieNum += 1;
        // Wraps past the end back to index 0; with 3 prefabs, index 2 goes to 0.
        if (zombieNum>=zombieObj.Length)
        {
            zombieNum = 0;
        }

        //检测当前僵尸的属性升级
        check();
    }

    /// <summary>
    /// 方法（内置，不让外界访问）来检测当前的僵尸属性
    /// </summary>
    void check()
    {

        //如果上一只僵尸生成出来了，那么给他消除掉重新展示下一只僵尸
        if (zombieTemp)
        {
            // Only one preview zombie exists at a time, so the old one is removed before the new
            // one is spawned.
            Destroy(zombieTemp);
        }

        //在僵尸生成点生成一只僵尸
        zombieTemp =Instantiate(zombieObj[zombieNum],createPoint.position,createPoint.rotation);
        //绑定僵尸攻击点
        zombieTemp.GetComponent<zombie>().target = target;

        //设置僵尸的出生动画特效
        GameObject effT= Instantiate(Resources.Load("FX/Birth_fx") as GameObject, zombieTemp.transform.position, Quaternion.identity);
        // The spawn effect is parented to the preview, so destroying the preview also removes the
        // effect.
        effT.transform.SetParent(zombieTemp.transform);


        //显示对应僵尸的技能文本
        skillText.text = skillStr[zombieNum] ?? "";


        //获取当前解锁僵尸的等级
        zombieLifeLevel =PlayerPrefs.GetInt("zombieLifeLevel" + zombieNum);
        // The keys carry the zombie index, such as "zombieAtkLevel2", so each zombie keeps its own
        // levels.
        zombieAtkLevel =PlayerPrefs.GetInt("zombieAtkLevel"+zombieNum);

        
        // Level 7 fills the slider to 0.7.
        lifeSlider.value = 0.1f * zombieLifeLevel;
        if (zombieLifeLevel>=10)
        {//当僵尸生命等级大于等于十的时候关掉僵尸生命属性升级按钮
            pieceTextLife.transform.parent.gameObject.SetActive(false);
            
        }
        else
        {//反之等级小于10的话就开启对应僵尸生命属性按钮
            // The shown price is floored. At level 3 with a factor of 1.5, the price is floor(40 *
            // 1.5) = 60.
            pieceTextLife.transform.parent.gameObject.SetActive(true);
            //显示当前僵尸生命值升级需要的的宝石价格
            pieceTextLife.text = (Mathf.FloorToInt(pieceCountLife[zombieLifeLevel] *zombieXS[zombieNum])).ToString();
        }

        

        // Attack follows the same rules as life: a 0.1 slider step per level, and the badge is
        // hidden at level 10.
        atkSlider.value = 0.1f * zombieAtkLevel;
        if (zombieAtkLevel>=10)
        {//当僵尸攻击力等级大于等于十的时候关掉僵尸攻击属性升级按钮
            pieceTextAtk.transform.parent.gameObject.SetActive(false);
        }
        else
        {//反之等级小于10的话就开启对应僵尸攻击值属性按钮
            // At level 0 with a factor of 2, the attack price shown is floor(10 * 2) = 20.
            pieceTextAtk.transform.parent.gameObject.SetActive(true);
            //显示当前僵尸攻击升级需要的宝石价格
            pieceTextAtk.text = (Mathf.FloorToInt(pieceCountAtk[zombieAtkLevel] * zombieXS[zombieNum])).ToString();
        }
        


        //判断
        
        if (zombieUnlockLevel[zombieNum]<=level)
        {//如果当前僵尸解锁等级小于等于当前关卡等级就说明可以解锁
            //显示僵尸属性提升转导按钮
            propertyUI.SetActive(true);
            //解锁UI禁用
            lockText.SetActive(false);
        }
        else
        {//反之就说明解锁不了
            //僵尸属性提升转导按钮取消使用
            propertyUI.SetActive(false);
            //解锁UI激活
            lockText.SetActive(true);
            //显示解锁所需的关卡
            unlockText.text = "Unlock at the third level " + zombieUnlockLevel[zombieNum];
        }
    }


    /// <summary>
    /// （按钮方法）升级当前僵尸的生命值
    /// </summary>
    public void btnUpgradeLife()
    {//如果当前的价格大于升级生命属性所需要的价格
        // The floored cost is what is shown, compared and charged. With a factor of 1.25 and a cost
        // of 10, the price shows 12, and 12 coins are needed and charged.
        if (coinCount >= Mathf.FloorToInt(pieceCountLife[zombieLifeLevel] * zombieXS[zombieNum]))
        {//让硬币的数量减少
            // The same floored amount that was compared is charged, so the coin count cannot go
            // below zero here.
            coinCount -= Mathf.FloorToInt(pieceCountLife[zombieLifeLevel] * zombieXS[zombieNum]);

            //存储宝石数量数据
            PlayerPrefs.SetInt("coin", coinCount);

            //显示宝石数量文本
            coinText.text = (coinCount).ToString();

            //显示升级成功文本
            succesText.text = ("Upgrade Success！");
            // The same off-then-on toggle as in the speed upgrade lets the success text show again
            // on every purchase.
            succesText.gameObject.SetActive(false);//这里会出现残影，是过程特效
            succesText.gameObject.SetActive(true);//投影的显示

            //让当前僵尸生命属性提升
            zombieLifeLevel += 1;

            //存储僵尸生命属性的提升
            PlayerPrefs.SetInt("zombieLifeLevel" + zombieNum, zombieLifeLevel);

            //僵尸属性提升
            check();
        }
        else
        {//那么没有足够的宝石显示提示没有足够的宝石的面板
            // When the coins are short, only the popup opens; the coins and levels stay the same.
            noMoneyUI.SetActive(true);
        }
    }


    /// <summary>
    /// （按钮方法）升级当前僵尸的攻击力
    /// </summary>
    public void btnUpgradeAtk()
    {//如果当前的价格大于升级攻击属性所需要的价格
        // This repeats the life-upgrade pattern with the attack table. The level is saved before
        // check, because check reloads zombieAtkLevel from PlayerPrefs.
        if (coinCount >= Mathf.FloorToInt(pieceCountAtk[zombieAtkLevel] * zombieXS[zombieNum]))
        {//让当前数量的宝石减少
            // With a factor of 2 at level 0, this charges 20 coins.
            coinCount -= Mathf.FloorToInt(pieceCountAtk[zombieAtkLevel] * zombieXS[zombieNum]);

            //存储宝石数量数据
            PlayerPrefs.SetInt("coin", coinCount);

            //显示宝石数量文本
            coinText.text = (coinCount).ToString();

            //显示升级成功文本
            succesText.text = ("Upgrade Success！");
            succesText.gameObject.SetActive(false);//这里会出现残影，是过程特效
            succesText.gameObject.SetActive(true);//投影的显示

            //让当前僵尸的攻击属性升级
            zombieAtkLevel += 1;

            //存储僵尸攻击属性的提升
            PlayerPrefs.SetInt("zombieAtkLevel" + zombieNum, zombieAtkLevel);

            //僵尸属性提升
            check();
        }
        else
        {//那么没有足够的宝石显示提示没有足够的宝石的面板
            // Opens the same shared popup used by the other upgrades.
            noMoneyUI.SetActive(true);
        }
    }


    /// <summary>
    /// （按钮方法）开始游戏
    /// </summary>
    public void btnPlay()
    {
        //跳转游戏场景
        SceneManager.LoadScene("game");
    }


    /// <summary>
    /// 默认方法，用于获取按键事件，便于测试
    /// </summary>
    void Update()
    {
        //默认剔除数据，可用于测试
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Clears every saved key, but coinCount and the labels keep their current values until
            // the scene starts again.
            PlayerPrefs.DeleteAll();
            // Returning here stops an Insert press in the same frame from saving coins back right
            // after the wipe.
            return;
        }

        //可用于增加宝石的测试功能
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            //添加硬币
            coinCount += 1000;

            //存储硬币
            PlayerPrefs.SetInt("coin", coinCount);

            //显示宝石数量
            coinText.text = (coinCount).ToString();
        }
    }
}
