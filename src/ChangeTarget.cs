/*
 * Drives a target transform along three separate timelines checked every frame: a list of tweened
 * local moves, a list of instant local rotations and per-channel camera waves. Each timeline
 * counts its interval down by TimeMgr.deltaTime, applies the next entry when it reaches zero and
 * reloads the interval from that entry's NextInterval. OnEnable rewinds the indices and
 * countdowns. isMoved and isRotated are not cleared there, so a move or rotate list that has
 * finished stays finished.
 */
using DG.Tweening;
using UnityEngine;

public class ChangeTarget : MonoBehaviour
{
    #region Variable
    public Transform TargetTF;
    Rigidbody TargetRigidbody;

    public Move[] _Moves;
    Tweener MoveTweener;
    Vector3 LastConfirmLocalV3;
    int CurMoveI;
    float CurMoveInterval;
    bool isMoved;
    
    public Rotate[] _Rotates;
    Vector3 initLocalRotateV3;
    int CurRotateI;
    float CurRotateInterval;
    bool isRotated;

    public Active[] _Active;
    #endregion
    #region MonoBehaviour
    void Awake()
    {
        // TargetTF must be assigned, while the Rigidbody is optional and checked before each move
        // step.
        TargetRigidbody = TargetTF.GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // With the countdowns at zero, the first entry of each list fires on the first Update
        // after enabling.
        CurMoveInterval = 0;
        CurMoveI = 0;

        CurRotateInterval = 0;
        CurRotateI = 0;

        for (int i = 0; i < _Active.Length; i++)
        {
            _Active[i].CurActiveI = 0;
            _Active[i].CurActiveInterval = 0;
        }
    }

    void Update()
    {
        UpdateCheckMove();
        UpdateCheckRotate();
        UpdateCheckActive();
    }
    #endregion

    #region Custom
    void UpdateCheckMove()
    {
        if (isMoved) return;
        CurMoveInterval -= TimeMgr.deltaTime;
        if (CurMoveInterval <= 0)
        {
            if (CurMoveI < _Moves.Length)
            {
                if (TargetRigidbody)
                {
                    // Gravity is off while the steps play, and the final step turns it back on so
                    // the object can fall, even when it is also the first.
                    if (CurMoveI == _Moves.Length - 1) TargetRigidbody.useGravity = true;
                    else if (CurMoveI == 0) TargetRigidbody.useGravity = false;
                }

                // After a yoyo step the tween keeps the object oscillating, so its current
                // position is not a stable base. The last confirmed base is reused instead.
                // Example: base (0,0,0), step 0 adds (0,1,0) with yoyo, and step 1 targets base +
                // its own AddLocalV3 rather than a point taken mid-swing.
                if (CurMoveI == 0 || !_Moves[CurMoveI - 1].IsLoopYoyo)
                    LastConfirmLocalV3 = TargetTF.localPosition;
                // Killing the previous tween first stops an endless yoyo from fighting the new
                // move.
                MoveTweener.Kill();
                MoveTweener = TargetTF.DOLocalMove(LastConfirmLocalV3 + _Moves[CurMoveI].AddLocalV3, _Moves[CurMoveI].Duration);
                // -1 loops means endless, and Yoyo plays forward then backward.
                if (_Moves[CurMoveI].IsLoopYoyo) MoveTweener.SetLoops(-1, LoopType.Yoyo);
                // Example: NextInterval 0.5 starts the next step half a TimeMgr second later.
                CurMoveInterval = _Moves[CurMoveI].NextInterval;
                CurMoveI++;
            }
            else
            {
                // After the last step, one more interval passes before the list is marked done.
                isMoved = true;
            }
        }
    }

    void UpdateCheckRotate()
    {
        if (isRotated) return;
        CurRotateInterval -= TimeMgr.deltaTime;
        if (CurRotateInterval <= 0)
        {
            if (CurRotateI < _Rotates.Length)
            {
                // The starting rotation is captured at step 0 so that IsToInitRotate entries can
                // snap back to it.
                if (CurRotateI == 0) initLocalRotateV3 = TargetTF.localEulerAngles;
                if (_Rotates[CurRotateI].IsToInitRotate) TargetTF.localEulerAngles = initLocalRotateV3;
                else TargetTF.localEulerAngles = _Rotates[CurRotateI].LocalRotateV3;
                CurRotateInterval = _Rotates[CurRotateI].NextInterval;
                CurRotateI++;
            }
            else
            {
                isRotated = true;
            }
        }
    }

    void UpdateCheckActive()
    {
        for (int i = 0; i < _Active.Length; i++)
        {
            _Active[i].CurActiveInterval -= TimeMgr.deltaTime;
            // Each channel keeps its own index and countdown. Once its waves run out, the
            // countdown keeps falling but nothing more is applied.
            if (_Active[i].CurActiveInterval <= 0 && _Active[i].CurActiveI < _Active[i]._ActiveWaves.Length)
            {
                switch (_Active[i]._ActiveEnum)
                {
                    case ActiveEnum.BlackCamera:
                        // BlackCamera shows or hides the skill camera according to the wave's
                        // IsShow.
                        CameraMgr.self.SetShowSkillCamera(_Active[i]._ActiveWaves[_Active[i].CurActiveI].IsShow);
                        break;
                }
                _Active[i].CurActiveInterval = _Active[i]._ActiveWaves[_Active[i].CurActiveI].NextInterval;
                _Active[i].CurActiveI++;
            }
        }
    }
    #endregion

    #region Class
    [System.Serializable]
    public class Move
    {
        public Vector3 AddLocalV3;
        public float Duration;
        public bool IsLoopYoyo;
        public float NextInterval;
    }
    [System.Serializable]
    public class Rotate
    {
        public Vector3 LocalRotateV3;
        public bool IsToInitRotate;
        public float NextInterval;
    }
    [System.Serializable]
    public class Active
    {
        public ActiveEnum _ActiveEnum;
        public ActiveWave[] _ActiveWaves;
        /// <summary>
        /// The runtime counters stay out of serialization and are reset in OnEnable.
        /// </summary>
        [System.NonSerialized]
        public int CurActiveI;
        [System.NonSerialized]
        public float CurActiveInterval;
    }
    [System.Serializable]
    public class ActiveWave
    {
        public bool IsShow;
        public float NextInterval;
    }
    public enum ActiveEnum
    {
        BlackCamera
    }
    #endregion
}
