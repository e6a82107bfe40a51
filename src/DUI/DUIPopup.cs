/*
 * Animates a popup that grows out of popupOrigin. Show and Hide record start and end scale and
 * position, then defer to the base element, whose animation callback blends between them.
 */
using UnityEngine;


namespace DUI
{
    public class DUIPopup : DUIElement
    {
        [SerializeField]
        protected RectTransform popupOrigin;

        private Vector3 toScale;
        private Vector3 fromScale;

        private Vector3 fromPos;
        private Vector3 toPos;
        

        public void Toggle()
        {
            if (hidden)
            {
                Show(true);
            }
            else
            {
                Hide(true);
            }
        }

        public override void Show(bool animate = true)
        {
            fromPos = popupOrigin.anchoredPosition;
            toPos = visiblePos;

            toScale = new Vector3(1, 1, 1);
            fromScale = Vector3.zero;

            // Starts the popup collapsed so it matches fromScale before animating.
            rectTransform.localScale = fromScale;

            base.Show(animate);
        }

        public override void Hide(bool animate = true)
        {
            // Starts from the current state, so hiding mid-show shrinks back from wherever the
            // popup is.
            fromPos = rectTransform.anchoredPosition;
            toPos = popupOrigin.anchoredPosition;

            toScale = Vector3.zero;
            fromScale = rectTransform.localScale;
            
            base.Hide(animate);
        }

        public override void OnAnimationPlay(float value, float time)
        {
            // Vector3.Lerp clamps value to 0..1, so during Show a value of 0.5 gives scale (0.5,
            // 0.5, 0.5), halfway between the origin and visiblePos.
            rectTransform.localScale = Vector3.Lerp(fromScale, toScale, value);
            rectTransform.anchoredPosition = Vector3.Lerp(fromPos, toPos, value);
        }
    }
}
