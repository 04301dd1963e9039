/*
 * Spawns a cream prefab under the scene object named Art. Generate sets Id, TargetName and
 * IsCollision on the new component before Unity calls Start. Start then adds physics: a drag rigid
 * body with a mass of 0.03 and a convex mesh collider.
 */
using UnityEngine;

/// <summary>
/// 奶油效果生成类
/// </summary>
public class CreamGenerate : MonoBehaviour
{
    public static bool IsAutoAttachment = true;

    /// <summary>
    /// 奶油效果生成函数
    /// </summary>
    /// <param name="id">奶油效果ID</param>
    /// <param name="targetName">被吸附者名字</param>
    /// <param name="isCollision">是否检测碰撞</param>
    public static CreamGenerate Generate(int id, string targetName, bool isCollision = false)
    {
        GameObject go = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_Cream", GameObject.Find("Art"), true);
        CreamGenerate creamObj = go.AddComponent<CreamGenerate>();
        creamObj.Id = id;
        creamObj.TargetName = targetName;
        creamObj.IsCollision = isCollision;
        return creamObj;
    }

    public int Id;
    public bool IsCollision;
    public string TargetName = string.Empty;

    void Start()
    {
        gameObject.AddComponent<LBDragRigidBody>();
        rigidbody.mass = 0.03f;
        gameObject.AddComponent<MeshCollider>();
        // Unity requires a mesh collider to be convex before it can collide while attached to a
        // non-kinematic rigidbody.
        gameObject.GetComponent<MeshCollider>().convex = true;                
    }
}
