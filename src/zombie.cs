/*
 * A bare script whose only state is the Transform its zombie attacks.
 */
using UnityEngine;

public class zombie : MonoBehaviour {

    public Transform target;//僵尸攻击的目标点
}
