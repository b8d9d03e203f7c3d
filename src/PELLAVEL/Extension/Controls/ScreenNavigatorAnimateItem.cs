/*
 * Makes clearing a screen play an exit animation first and finish the clear only when the
 * animation raises its move-out-complete event. Show lets the base activate or copy the screen,
 * picks up the animation from any new copy, subscribes to its completion, and plays the move-in
 * with no delay.
 */
using PELLAVEL.Extension;
using UnityEngine;

namespace PELLAVEL.Extension.Controls
{
    public class ScreenNavigatorAnimateItem : ScreenNavigatorItem
    {
        private GEAnim animation;
        public ScreenNavigatorAnimateItem(GameObject go, GEAnim anim) : base(go)
        {
            if (anim != null)
            {
                this.animation = anim;
                this.animation.OnAnimMoveOutComplete += animMoveOutCompleteHandler;
            }
        }

        public ScreenNavigatorAnimateItem(GameObject go, GEAnim anim, bool inHierarchy) : this(go, anim)
        {
            this.InHierarchy = inHierarchy;
        }

        public override void ShowScreen()
        {
            base.ShowScreen();
            if (ScreenElementInstance != null)
            {
                // A fresh copy carries its own animation, so it replaces the one passed to the
                // constructor.
                this.animation = ScreenElementInstance.GetComponentInChildren<GEAnim>();
                if (this.animation != null)
                {
                    this.animation.OnAnimMoveOutComplete += animMoveOutCompleteHandler;
                }
            }
            if(animation != null)
            {
                this.animation.gameObject.SetActive(true);
                animation.m_MoveIn.Delay = 0;
                animation.ResetAllChildren();
                animation.MoveIn(eGUIMove.CUSTOM);
            }
                
        }

        public override void ClearScreen()
        {
            // An inactive or disabled animation can't play its move-out, so the screen is cleared
            // at once rather than waiting for the event.
            if (this.animation != null && this.animation.isActiveAndEnabled)
            {
                this.animation.MoveOut(eGUIMove.CUSTOM);
            }
            else
            {
                base.ClearScreen();
            }
        }

        private void animMoveOutCompleteHandler()
        {
            // Runs the deferred clear, then returns the animated object to its stored original
            // local position.
            base.ClearScreen();
            animation.transform.localPosition = this.animation.m_MoveOriginal;
        }
    }
}
