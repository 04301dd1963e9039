/*
 * Base for stage-driven characters: Init reads the GuestPos point and derives off-screen enter and
 * leave points from it, Awake parks the object out of view, and each FixedUpdate runs the stage
 * performer before FixedTick.
 */
using UnityEngine;

public class Character : Entity
{
  public StagePerformer StageProf
  {
    get { return mStagePerformer; }
  }
  protected StagePerformer mStagePerformer;

  protected Vector3 mCharacterFixedPoint = Vector3.zero;
  protected Vector3 mCharacterEnterPoint = Vector3.zero;
  protected Vector3 mCharacterLeavePoint = Vector3.zero;

  void Awake()
  {
    Init();
    transform.position = new Vector3(9999, 9999, 9999);
  }

  void FixedUpdate()
  {
    mStagePerformer.Update();
    FixedTick();
  }

  protected virtual void Init()
  {
    mStagePerformer = new StagePerformer();
    mCharacterFixedPoint = GameObject.Find("GuestPos").transform.position;
    mCharacterEnterPoint = CalcEdgePos(true);
    mCharacterLeavePoint = CalcEdgePos(false);
  }

  protected virtual void FixedTick()
  {

  }

  /// <summary>
  /// Keeps the fixed point's screen depth, moves x to the right or left screen edge, then steps
  /// offset further outward so the point sits just off camera.
  /// </summary>
  protected Vector3 CalcEdgePos(bool isRight, float offset = 0.6f)
  {
    Vector3 pos = Camera.main.WorldToScreenPoint(mCharacterFixedPoint);
    pos.x = isRight ? Screen.width : 0;
    pos = Camera.main.ScreenToWorldPoint(pos);
    pos += (pos - mCharacterFixedPoint).normalized * offset;
    return pos;
  }
}
