/*
 * Animates and scores one block of the memory game. A flip shrinks the block to 0.75 of the scale
 * captured in OnEnable, rotates it 180 degrees about Y and grows it back, with IsAniming true for
 * the duration. ShowBlock previews the hidden face and flips back, then sends "TURNBLOCK" true.
 * TurnBlock checks BlockPro: a correct block flips, sets IsTurned and sends "TURN_CORRECT", while
 * an error block sends "TURNBLOCK" false and, after flipping, "SHOWTIPS" with DEFEATED. OnDestroy
 * kills the tweens and the preview timer.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;

public class MRBlock : MonoBehaviour {
    /// <summary>
    /// 砖块属性
    /// </summary>
    public enum BlockProperty {
        Correct,// 正确
        Error,  // 错误
    };
    Material corMat;
    /// <summary>
    /// Defaults to Error, so any block not explicitly set to Correct counts as wrong.
    /// </summary>
    private BlockProperty _blockPro = BlockProperty.Error;
    private bool isTurned = false;

    public bool IsTurned {
        get {
            return isTurned;
        }
        set {
            isTurned = value;
        }
    }
    public BlockProperty BlockPro {
        get {
            return _blockPro;
        }
        set {
            _blockPro = value;
        }
    }
    private Color32 _correctColor;
    private Color32 _errorColor;
    public Color32 CorrectColor {
        set {
            _correctColor = value;
        }
    }
    public Color32 ErrorColor {
        set {
            _errorColor = value;
        }
    }
    //判断是否在动画中
    private bool isAniming = false;
    public bool IsAniming {
        get {
            return isAniming;
        }
       set {
            isAniming = value;
        } 
    }

    /// <summary>
    /// Only the x scale is stored, and the tweens use Vector3.one times it, so a block is assumed
    /// to be uniformly scaled; with x = 2, a flip shrinks it to 1.5 and returns to 2.
    /// </summary>
    float origalSca;

    private int timerId;
  

    public  void OnEnable() {
        origalSca = this.transform.localScale.x;
    }

    /// <summary>
    /// In both branches col is applied to the first material of the block's renderer.
    /// </summary>
    public void SetBlockColor(Color32 col) {
        if (_blockPro == BlockProperty.Correct) {
            corMat = new Material(Shader.Find("Standard"));
            this.transform.GetComponent<Renderer>().materials[0] = corMat;
            this.transform.GetComponent<Renderer>().materials[0].color = col;
        } else {
            this.transform.GetComponent<Renderer>().materials[0].color = col;
        }
    }
     
    /// <summary>
    /// Plays the preview through ShowBlock.
    /// </summary>
    public void TurnBlock(bool isStart) {
        this.ShowBlock();
    }
    public void TurnBlock() {
        if (_blockPro == BlockProperty.Correct) {
            SetCorrect();
        } else {
            // The false notification goes out before the flip starts; the defeat tip follows about
            // 1 s later, when SetError's tweens finish.
            Facadex.Instance.SendNotification("TURNBLOCK", false);
            SetError();
        }
    }

    private static int turnNum = 0;

    /// <summary>
    /// 方块转动交互：延时显示
    /// </summary>
    public void TurnBlockS() {
        // Same 0.5 s shrink, flip and 0.5 s grow as SetCorrect, but sends no notification and
        // leaves IsTurned alone.
        isAniming=true;
        transform.DOScale(Vector3.one * origalSca * 0.75f, 0.5f).OnComplete(() => {
            transform.Rotate(0, 180, 0);
            transform.DOScale(Vector3.one * origalSca, 0.5f).OnComplete(() => {
                isAniming=false;
            });
        });
    
    }

    static TweenCallback cob;

    public void SetCorrect() {
        isAniming=true;
        transform.DOScale(Vector3.one * origalSca * 0.75f, 0.5f).OnComplete(() => {
            
            this.transform.Rotate(0, 180, 0);
            transform.DOScale(Vector3.one * origalSca, 0.5f).OnComplete(() => {
                 isAniming=false;
                // IsTurned becomes true only after the animation ends, so reading it during the
                // flip still gives false.
                isTurned = true;
                Facadex.Instance.SendNotification("TURN_CORRECT");
            });
        });
    }

    public void SetError() {
        isAniming=true;
        transform.DOScale(Vector3.one * origalSca * 0.75f, 0.5f).OnComplete(() => {
            
            this.transform.Rotate(0, 180, 0);
            transform.DOScale(Vector3.one * origalSca, 0.5f).OnComplete(() => {
                isAniming=false;
                //显示错误界面
                Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.DEFEATED);
            });
        });
    }

    private void ShowBlock() {
        isAniming=true;
        // A two-loop yoyo shrinks the block and restores it over 1 s, then rotates it to show its
        // face. The timer callback runs a second pulse, rotates it back and reports "TURNBLOCK"
        // true. timerId is kept so OnDestroy can cancel a pending timer.
        transform.DOScale(Vector3.one * origalSca * 0.75f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
            transform.Rotate(0, 180, 0);
            timerId = Timer.Instance.AddScaleTimer(0f, 1, 0.5f, id => {
                transform.DOScale(Vector3.one * origalSca * 0.75f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                    isAniming=false;
                    transform.Rotate(0, -180, 0);
                    Facadex.Instance.SendNotification("TURNBLOCK", true);
                });
            }).Tid;
            
        });
    }

    /// <summary>
    /// A short 0.18 s pulse to 0.75 scale and back that, unlike the flips, leaves IsAniming
    /// unchanged.
    /// </summary>
    public void ShowBig() {
        transform.DOScale(Vector3.one * origalSca * 0.75f, 0.18f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
        });
    }

    #region  OnDestroy
    void OnDestroy() {
        // Killing the tweens and cancelling the timer keeps their callbacks from running on a
        // destroyed block.
        transform.DOKill();
        Timer.Instance.CancelTimer(timerId);
    }
    #endregion
}
