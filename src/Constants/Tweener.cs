/*
 * On Start, launches endless DOTween tweens on this object for each option group switched on in
 * the Inspector: a Catmull-Rom path through the children of path_Parent, a scale pulse, a
 * rotation, and a colour change on a SpriteRenderer or UI Image. The path has to be built first,
 * since DOTween_CreatePath fills path_Positions and sets the two look-at vectors that the path
 * tween then reads. The tweens are started once and never stored or killed here.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

namespace Constants
{
    public class Tweener : MonoBehaviour
    {
        #region Path Options
        public bool path_Enabled;
        public Transform path_Parent;
        public List<Vector3> path_Positions;
        public float path_Speed;
        public bool path_LookAtPath;
        public bool path_InverseLookAt;
        public path_Alignments path_Alignment;
        Vector3 path_Alignment_Forward;
        Vector3 path_Alignment_Up;
        /// <summary>
        /// The zero vectors are overwritten in DOTween_CreatePath with this transform's directions;
        /// the keys match the two halves of each path_Alignments name.
        /// </summary>
        private Dictionary<string, Vector3> path_AlignmentOptions = new Dictionary<string, Vector3>()
        {
            { "Forward", new Vector3(0,0,0) },
            { "Right", new Vector3(0,0,0) },
            { "Up", new Vector3(0,0,0) }
        };
        public LoopType path_Looptype;
        public Ease path_Easetype;

        /// <summary>
        /// Each name is a forward key and an up key joined by an underscore, and DOTween_CreatePath
        /// splits on that underscore, so a new member must keep this two-part form using Forward,
        /// Right or Up.
        /// </summary>
        public enum path_Alignments
        {
            Forward_Right,
            Forward_Up,
            Right_Forward,
            Right_Up,
            Up_Forward,
            Up_Right
        }
        #endregion
        #region Scale Option
        public bool scale_Enabled;
        public float scale_Modifier;
        public float scale_Speed;
        private Vector3 scale_To;
        public LoopType scale_Looptype;
        public Ease scale_Easetype;
        public float scale_RandomDelay;
        #endregion
        #region Colour Option
        public bool colour_Enabled;
        public float colour_Speed;
        public Color colour_To;
        public bool colour_UseSpriteRenderer;
        public bool colour_UseImage;
        public LoopType colour_Looptype;
        public Ease colour_Easetype;
        public float colour_RandomDelay;
        #endregion
        #region Rotate Option
        public bool rotate_Enabled;
        public float rotate_Speed;
        public bool rotate_Speed_RandomValue;
        public float rotate_Speed_Min, rotate_Speed_Max;
        public Vector3 rotate_To;
        public LoopType rotate_Looptype;
        public Ease rotate_Easetype;
        public RotateMode rotate_RotateMode;
        public float rotate_RandomDelay;
        #endregion
        private SpriteRenderer spriteRenderer;
        private UnityEngine.UI.Image image;
        #region Unity MonoBehavior
        // Use this for initialization
        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            image = GetComponent<UnityEngine.UI.Image>();

            if (path_Enabled)
            {
                DOTween_CreatePath(path_Parent, path_Positions);
                if (!path_LookAtPath)
                {
                    // path_Speed is passed as the duration; the path loops forever (-1) with
                    // linear easing, so path_Looptype and path_Easetype have no effect here.
                    gameObject.transform.DOPath(path_Positions.ToArray(), path_Speed, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue).SetLoops(-1).SetEase(Ease.Linear);
                }
                else
                {
                    // Looks 0.01 of the path ahead, turning with the forward and up vectors chosen
                    // in DOTween_CreatePath.
                    gameObject.transform.DOPath(path_Positions.ToArray(), path_Speed, PathType.CatmullRom, PathMode.Full3D, 10, Color.blue).SetLoops(-1).SetEase(Ease.Linear).SetLookAt(0.01f, path_Alignment_Forward, path_Alignment_Up);
                }
                
            }

            if (scale_Enabled)
            {
                // Grows by a fraction of the current scale: localScale (1,1,1) with scale_Modifier
                // 4 gives (1.25,1.25,1.25).
                scale_To = transform.localScale + (transform.localScale / scale_Modifier);
                // Yoyo swings between the start scale and scale_To; the random delay, from 0 to
                // scale_RandomDelay, staggers objects that share these settings.
                transform.DOScale(scale_To, scale_Speed).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetDelay(Random.Range(0, scale_RandomDelay));
            }
            if (rotate_Enabled)
            {
                // rotate_Speed is the duration, and the random-speed fields are not read.
                transform.DORotate(rotate_To, rotate_Speed, rotate_RotateMode).SetLoops(-1, rotate_Looptype).SetEase(rotate_Easetype).SetDelay(Random.Range(0, rotate_RandomDelay));
            }
            if (colour_Enabled)
            {
                if (colour_UseSpriteRenderer)
                {
                    spriteRenderer.DOColor(colour_To, colour_Speed).SetLoops(-1, colour_Looptype).SetEase(colour_Easetype).SetDelay(Random.Range(0, colour_RandomDelay));
                }
                if (colour_UseImage)
                {
                    // Unlike the sprite tween, this one has no random delay.
                    image.DOColor(colour_To, colour_Speed).SetLoops(-1, colour_Looptype).SetEase(colour_Easetype);
                }
            }
        }
        #endregion
        #region CREATE PATH
        /// <summary>
        /// Creates a path DOTween object;
        /// </summary>
        /// <param name="pathParent">The object that contains all the nodes for the path.</param>
        /// <param name="path">The list that receives the positions of the path nodes.</param>
        private void DOTween_CreatePath(Transform pathParent, List<Vector3> path)
        {
            // Iterating a Transform visits its direct children in hierarchy order; their world
            // positions are appended after any entries already in the list.
            foreach (Transform point in pathParent)
            {
                path.Add(point.position);
            }
            // For Right_Up, LookForward is "Right" and LookUp is "Up".
            var LookForward = path_Alignment.ToString().Split(new[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
            var LookUp = path_Alignment.ToString().Split(new[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries)[1];

            // These are read once, so the look-at vectors follow this object's orientation at
            // Start and are not updated later.
            path_AlignmentOptions["Forward"] = transform.forward;
            path_AlignmentOptions["Right"] = transform.right;
            path_AlignmentOptions["Up"] = transform.up;

            path_AlignmentOptions.TryGetValue(LookForward, out path_Alignment_Forward);
            path_AlignmentOptions.TryGetValue(LookUp, out path_Alignment_Up);

            if (path_InverseLookAt)
            {
                // Only the forward vector is flipped; up stays as chosen.
                path_Alignment_Forward = -path_Alignment_Forward;
            }
        }
        #endregion
    }
}
