/*
 * Plays a level scene in which one figure changes pose and fills a ray, a cloud pops, and a second
 * figure turns into one of two random forms before changing back. OnEnable runs that cycle as an
 * endless sequence in m_Tweener, and OnDisable kills it. RoleCClick reacts to the item selected in
 * the bag window. One item kills the cycle and plays a reflected ray that ends in failure. The
 * other item replaces the cycle with a spell whose result depends on whether SetL21Shadow has
 * enabled m_RoleA[5] by the time the spell resolves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level21 : LevelBase
{

    public Image[] m_RoleA; //角色图标
    public Image[] m_RoleC; //角色图标
    public Image[] m_Rays; //射线
    public Image[] m_Clounds; //云雾
    public Image m_Shadow; //影面
    public Image m_Flash; //白光
    public Image m_Hat; //帽子
    public Image m_Scissor; //剪刀

    /// <summary>
    /// Holds either the idle cycle or the spell sequence started by the magic item, so each can be
    /// killed on disable or replaced.
    /// </summary>
    private Sequence m_Tweener;

    /// <summary>
    /// 关卡开启
    /// </summary>
    private void OnEnable()
    {
        // One pass takes 5.75 seconds (2 idle, 0.25 ray, 0.25 cloud, 0.5, 0.5, 1.5, 0.25 cloud,
        // 0.25, 0.25 cloud), and SetLoops(-1) repeats it until killed.
        m_Tweener = DOTween.Sequence()
            .AppendInterval(2)
            .AppendCallback(()=> {
                m_RoleA[0].enabled = false;
                m_RoleA[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
            })
            .Append(m_Rays[0].DOFillAmount(0.81f, 0.25f))
            .AppendCallback(()=>m_RoleC[0].raycastTarget = false)
            .Append(m_Clounds[0].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
            .AppendCallback(()=> {
                // Emptying the ray readies it for the next pass's fill to 0.81.
                m_Rays[0].fillAmount = 0;
                m_RoleA[1].enabled = false;
                m_RoleA[0].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha, 1f);
                MyUtility.Shake();
            })
            .AppendInterval(0.5f)
            .AppendCallback(()=> {
                // With integer bounds, Random.Range excludes the upper bound, so this is an even
                // pick between the two forms.
                if(Random.Range(0,2) == 0)
                {
                    m_RoleC[3].enabled = true;
                }
                else
                {
                    m_RoleC[4].enabled = true;
                }
                m_RoleC[0].enabled = false;
                // This shrink is a separate tween outside the sequence, so it plays during the
                // following 0.5s interval.
                m_Clounds[0].rectTransform.DOScale(Vector3.zero, 0.25f);
            })
            .AppendInterval(0.5f)
            .AppendCallback(()=> {
                // Only the second random form gets the flash, hat and scissor display; the other
                // form only plays a sound.
                if (m_RoleC[4].enabled) {
                    m_RoleA[0].enabled = m_RoleC[4].enabled = false;
                    m_RoleC[5].enabled = true;
                    //执行
                    m_Flash.rectTransform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).OnComplete(()=>{
                        m_Flash.rectTransform.DOShakeScale(1.4f, 0.1f, 100, 90, true);
                    });
                    m_RoleA[3].enabled  = m_Scissor.enabled = m_Hat.enabled = true;
                    // The hat is snapped to its start point each pass before sliding to (-53,
                    // 226), so every pass starts from the same place.
                    m_Hat.rectTransform.anchoredPosition = new Vector2(-5, 167);
                    m_Hat.rectTransform.DOAnchorPos(new Vector2(-53, 226), 0.25f);
                    SoundManager.Instance.PlayEffect(SoundName.effect_chicken, 1f);
                }
                else {
                    SoundManager.Instance.PlayEffect(SoundName.effect_zhu, 1f);
                }
            })
            .AppendInterval(1.5f)
            .AppendCallback(()=> {
                SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha, 1f);
            })
            .Append(m_Clounds[0].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
            .AppendCallback(()=> {
                // Everything the pass showed is reset while the cloud covers the target, so the
                // next pass starts from the idle state.
                m_Flash.rectTransform.localScale = Vector3.zero;
                m_RoleC[3].enabled = m_RoleC[4].enabled = m_RoleC[5].enabled = false;
                m_RoleC[0].enabled = true;
            })
            .AppendInterval(0.25f)
            .Append(m_Clounds[0].rectTransform.DOScale(Vector3.zero, 0.25f))
            .AppendCallback(()=>{
                // Raycasting was turned off right after the ray filled at 2.25s, so the target
                // takes clicks only during the first 2 seconds of each pass.
                m_RoleA[0].enabled = m_RoleC[0].raycastTarget = true;
                m_RoleA[3].enabled =  m_Scissor.enabled = m_Hat.enabled =false;
            })
            .SetLoops(-1);

    }
    private void OnDisable()
    {
        m_Tweener.Kill();
    }
    /// <summary>
    /// 角色点击事件
    /// </summary>
    public void RoleCClick()
    {
        // The selected bag item decides the branch; with neither item selected, the method returns
        // before the shared shake and item sound at the end.
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("L21Mirrow"))
        {
            bag.UseItem();
            MoveDragPanel(-950, false, 0.1f);
            Failed(4);
            // Killing the idle cycle stops it from toggling the same images while the reflection
            // plays.
            m_Tweener.Kill();
            // The ray fills in three stages: Rays[0] to 0.4, Rays[1] to 0.6, then Rays[2] to full.
            // Each earlier segment is hidden as the next one starts, and the sequence ends with
            // the target in its first form.
            DOTween.Sequence()
            .AppendCallback(()=>{
                m_RoleC[0].enabled = m_RoleA[0].enabled = false;
                m_RoleC[1].enabled = m_RoleA[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
            })
            .Append(m_Rays[0].DOFillAmount(0.4f, 0.25f))
            .AppendCallback(()=>{
                SoundManager.Instance.PlayEffect(SoundName.effect_biu, 1f);
                m_Rays[0].enabled = m_RoleA[0].enabled = false;
                m_RoleA[2].enabled = true;
            })
            .Append(m_Rays[1].DOFillAmount(0.6f, 0.5f))
            .AppendCallback(()=>{
                SoundManager.Instance.PlayEffect(SoundName.effect_biu, 1f);
                m_Rays[1].enabled = false;
            })
            .Append(m_Rays[2].DOFillAmount(1f, 0.5f))
            .AppendCallback(()=>{
                SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha, 1f);
            })
            .Append(m_Clounds[0].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
            .AppendCallback(()=>{
                m_Rays[2].enabled = m_RoleC[1].enabled = false;
                m_RoleC[3].enabled = true;
            })
            .AppendInterval(0.5f)
            .Append(m_Clounds[0].rectTransform.DOScale(Vector3.zero, 0.25f))
            .AppendCallback(()=>{
                SoundManager.Instance.PlayEffect(SoundName.effect_zhu, 1f);
            });
        }
        else if (bag.IsSelect("L21Magic"))
        {
            // m_StepNow is set only on this branch.
            m_StepNow = 2;
            bag.UseItem();
            MoveDragPanel(-950, true, 0.1f);
            m_Tweener.Kill();
            // Replaces the killed cycle with a sequence that runs once: the spinning ray grows in
            // over 0.25s, then 3 seconds pass before the result is decided.
            m_Tweener = DOTween.Sequence()
                .AppendCallback(()=> {
                    SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
                    m_RoleC[0].enabled = m_RoleA[0].enabled = false;
                    m_Shadow.enabled = m_RoleC[2].enabled = m_RoleA[1].enabled = true;
                    // This spin loops forever as its own tween, separate from the sequence.
                    m_Rays[3].rectTransform.DORotate(new Vector3(0, 0, -360), 0.25f, RotateMode.LocalAxisAdd)
                                           .SetLoops(-1);
                })
                .Append(m_Rays[3].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
                .AppendInterval(3)
                .AppendCallback(()=> {
                    MoveDragPanel(-950, false, 0.1f);
                    // The result is read here, 3.25s after the click, so SetL21Shadow must have
                    // run by then for the success path.
                    if (m_RoleA[5].enabled) //出现有一些污浊的光
                    {
                        Success(3);
                        // On success the ray travels left to x -450, a cloud mirrored by x scale
                        // -1 covers the caster, and RoleA[4] replaces its pose and the shadow
                        // image.
                        DOTween.Sequence()
                            .Append(m_Rays[3].rectTransform.DOAnchorPosX(-450, 0.5f).SetEase(Ease.Linear))
                                    .AppendCallback(()=> {
                                        SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha, 1f);
                                    })
                                    .Append(m_Clounds[1].rectTransform.DOScale(new Vector3(-1,1,1), 0.25f).SetEase(Ease.OutBack))
                                    .AppendCallback(()=> {
                                        m_Rays[3].enabled = m_RoleA[1].enabled = m_RoleA[5].enabled = false;
                                        m_RoleA[4].enabled = true;
                                    })
                                    .AppendInterval(0.5f)
                                    .Append(m_Clounds[1].rectTransform.DOScale(Vector3.zero, 0.25f))
                                    .AppendCallback(()=> {
                                        SoundManager.Instance.PlayEffect(SoundName.effect_qingwa, 1f);
                                    });
                    }
                    else
                    {
                        Failed(3);
                        // On failure the ray travels right to x 100, and the target ends in its
                        // first form, as with the mirror item.
                        DOTween.Sequence()
                            .Append(m_Rays[3].rectTransform.DOAnchorPosX(100, 0.5f).SetEase(Ease.Linear))
                                    .AppendCallback(()=> {
                                        SoundManager.Instance.PlayEffect(SoundName.effect_mofabaozha, 1f);
                                    })
                                    .Append(m_Clounds[0].rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
                                    .AppendCallback(()=> {
                                        m_Rays[3].enabled = m_RoleC[2].enabled = false;
                                        m_RoleC[3].enabled = true;
                                    })
                                    .AppendInterval(0.5f)
                                    .Append(m_Clounds[0].rectTransform.DOScale(Vector3.zero, 0.25f))
                                    .AppendCallback(()=> {
                                        SoundManager.Instance.PlayEffect(SoundName.effect_zhu, 1f);
                                    });
                    }
                });
        }
        else
            return;
        // Both item branches reach this shared shake and item sound.
        MyUtility.Shake();
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
    }
    /// <summary>
    /// 拿取阴影
    /// </summary>
    public void SetL21Shadow()
    {
        // Enabling this image is what the magic branch of RoleCClick checks when the spell
        // resolves.
        m_RoleA[5].enabled = true;
    }
}
