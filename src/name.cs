/*
 * Gives a child TextMesh named "nameText" the nameText string in a random color from colorList. On
 * every physics step, it moves to parentObj's position, pulled back along z by half of parentObj's
 * z scale. It destroys itself once parentObj no longer exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class name : MonoBehaviour
{
    /// <summary>
    /// Must be non-empty, because Start picks an index from 0 to Count minus one.
    /// </summary>
    public List<Color> colorList = new List<Color>();
    public Transform parentObj;//父物体的变化
    public string nameText;//实现文本的变化

    void Start()
    {
        //随机设置文字颜色
        transform.Find("nameText").gameObject.GetComponent<TextMesh>().color = colorList[Random.Range(0,colorList.Count)];

        //实现文本的展示
        transform.Find("nameText").gameObject.GetComponent<TextMesh>().text = nameText ?? "";
    }

    private void FixedUpdate()
    {
        //如果目标物体存在
        if (parentObj)
        {
            //实现UI对跟踪物体的变换
            transform.position = new Vector3(parentObj.position.x, parentObj.position.y , parentObj.position.z - (parentObj.localScale.z / 2));
        }
        else
        {
            //反之销毁物体
            Destroy(this.gameObject);
        }
    }
}
