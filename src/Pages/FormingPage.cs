/*
 * Runs a drag-and-drop puzzle where scattered pieces of one letter are dragged onto their target
 * spots to assemble it. OnNavigatedTo picks the starting letter from saved progress, or from the
 * first letter once the set is finished, and builds the pieces through GenerateParts and
 * CreatePart. Pointer events then reach OnPointerManipulation, which grabs the topmost unsnapped
 * piece under a touch, follows that one pointer and snaps the piece as soon as it nears its
 * target. When AmountParts reaches zero, PuzzleCollected saves progress, plays the letter and cat
 * animations, then either opens the rewards page or shows Next and Prev with a tap hint.
 * PrepareNewLevel destroys the current pieces, so it runs before each GenerateParts.
 */
namespace letters.Scripts.Pages
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.FenvilorLib.Unity3D.Application;
    using Assets.FenvilorLib.Unity3D.HandHint.Drag;
    using Assets.FenvilorLib.Unity3D.Input;
    using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
    using Assets.FenvilorLib.Unity3D.Pages;
    using letters.Scripts.Pages.Forming;
    using letters.Scripts.TasksManagers;
    using letters.Spine.Unity;
    using NGUI.Scripts.UI;
    using UnityEngine;

    public class FormingPage : LettersGamePageBase
    {
        /// <summary>
        /// Target positions of the pieces that were actually created for the current letter; its
        /// count becomes AmountParts, and PrepareNewLevel empties it.
        /// </summary>
        private readonly List<Vector2> _correctPositions = new List<Vector2>();

        public SkeletonAnimation Cat;

        public Assets.FenvilorLib.Unity3D.NGUI.Input.PointerManipulationReporter PointerManipulationReporter;

        public readonly List<LetterPiece> Pieces = new List<LetterPiece>();

        public Assets.FenvilorLib.Unity3D.NGUI.Layout.Scaler Scaler;

        public UIButtonSimpleBase NextButton;

        public UIButtonSimpleBase PrevButton;

        public UIButtonSimpleBase PlayLetterButton;

        public GameObject ContainerBubbles;

        public GameObject ContainerParts;

        public ProgressBar ProgressBar;

        /// <summary>
        /// Pieces still to snap: GenerateParts sets it, each snap lowers it by one, and reaching
        /// zero or below completes the letter, so any value set from outside is overwritten.
        /// </summary>
        public int AmountParts;

        public DragHandHint DragHint;

        public Assets.FenvilorLib.Unity3D.HandHint.Tap.TapHandHint TapHint;

        /// <summary>
        /// Position in _lettersList of the letter on screen; Prev and Next wrap it around both
        /// ends.
        /// </summary>
        private int _indexLetter;

        private bool _isLetterBuilderInitialized;

        private char _letter;

        /// <summary>
        /// Letters completed in this run. Next and Prev change the letter without changing this
        /// count, and it is stored as FormingProgress while the set is unfinished.
        /// </summary>
        private int _indexTask;

        /// <summary>
        /// Running depth handed to new pieces; it restarts at 3 for each letter.
        /// </summary>
        private int _lastLayer;

        /// <summary>
        /// Id of the pointer that grabbed the active piece; only that pointer can move or drop it.
        /// </summary>
        private int _indexOfActiveTouch;

        /// <summary>
        /// Horizontal scale of the Scaler, read in OnNavigatedToCompleted; screen offsets are
        /// divided by it to get local units.
        /// </summary>
        private float _scaleCoeff;

        /// <summary>
        /// Offset from the touch to the piece at the moment of the grab, added on every move so the
        /// piece keeps that offset instead of jumping to the finger.
        /// </summary>
        private Vector2 _dragAndDropDelta;

        private LetterPiece _activePiece;

        private RepeatHint _pieceHint;
        private RepeatHint _nextButtonHint;
        /// <summary>
        /// Number of letters in the set: it is the progress bar's item count and the threshold for
        /// finishing the set.
        /// </summary>
        private int _indexForShow;
        private List<Vector2> _possiblePositions;
        private List<char> _lettersList = new List<char>();
        private FormingTasksManager _formingTasksManager;

        protected override void InitPage()
        {
            base.InitPage();

            this.NextButton.Click += (sender, args) => this.OnTaskClick(true);
            this.PrevButton.Click += (sender, args) => this.OnTaskClick(false);

            // Scatter spots for the pieces, rolled once per page init, so every letter in a visit
            // reuses the same spots. GetStartPosition reads this list with the 1-based part number,
            // so entry 0 is never used.
            this._possiblePositions = new List<Vector2>()
            {
                new Vector2(UnityEngine.Random.Range(-450, -400), UnityEngine.Random.Range(150, 250)),
                new Vector2(UnityEngine.Random.Range(-200, -100), UnityEngine.Random.Range(-250, -200)),
                new Vector2(UnityEngine.Random.Range(-460, -380), UnityEngine.Random.Range(-210, -180)),
                new Vector2(UnityEngine.Random.Range(-400, -220), UnityEngine.Random.Range(-150, 50)),
                new Vector2(UnityEngine.Random.Range(-450, -300), UnityEngine.Random.Range(-200, 0)),
                new Vector2(UnityEngine.Random.Range(-300, 150), UnityEngine.Random.Range(200, 250))
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            // The tasks manager must be a FormingTasksManager, or this cast throws.
            this._formingTasksManager = (FormingTasksManager)this.LettersGameTasksManager;
            this._lettersList = this._formingTasksManager.GetLettersList();
            this._indexForShow = this._lettersList.Count;

            this.PointerManipulationReporter.Manipulated += this.OnPointerManipulation;

            this.ProgressBar.gameObject.SetActive(!this.IsSetFinished);

            // A finished set starts again from the first letter with no progress bar; otherwise
            // the saved FormingProgress serves as both letter index and task count, so it must be
            // below the letter count for the lookup further down.
            if (this.IsSetFinished)
            {
                this._indexTask = this._indexLetter = 0;
            }
            else
            {
                this._indexLetter = this._indexTask = this.OptionsProvider.FormingProgress;
            }

            BubbleFactory.Init(this.ContainerBubbles, this.gameObject, 600, 20);

            // The flag is never reset, so LetterBuilder.Init runs once per page instance even
            // across repeated visits.
            if (!this._isLetterBuilderInitialized)
            {
                this._isLetterBuilderInitialized = true;
                LetterBuilder.Init(this.ContainerParts, this.PlayLetterButton, this.gameObject, this._formingTasksManager.LettersPath);
            }
            this._letter = this._lettersList[this._indexLetter];
            this.MediaPlayer.PlayUnderwaterSound();

            // PrepareNewLevel removes leftovers from an earlier visit and shows the buttons, so
            // they are hidden again right after, until the letter is solved.
            this.PrepareNewLevel();
            this.SetButtonsVisible(false);
            this.GenerateParts();
            this.ContainerParts.SetActive(true);
        }

        public override void SetServiceButtons()
        {
            this.LettersGameTasksManager.SetNavigationButtons(
                new[] {this.HomeButton, this.NextButton.gameObject, this.PrevButton.gameObject }, 
                this.gameObject.scene,
                Position.LeftTop);
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // The scale is read here, after the page has appeared; the drag math in
            // GetScaledCentredPosition divides by it.
            this._scaleCoeff = this.Scaler.transform.localScale.x;
            this.ProgressBar.ItemsCount = this._indexForShow;
            this.ProgressBar.DrawProgressItems();
            if (!this.IsSetFinished)
            {
                // The saved progress is drawn without animation; a finished set removes the bar
                // instead.
                this.ProgressBar.FillProgress(this.OptionsProvider.FormingProgress, false);
            }
            else
            {
                this.ProgressBar.ItemsCount = 0;
                this.ProgressBar.DestroyProgress();
            }

            this.StartCoroutine(this.PlayIntroSound());
            this.InitDragHint(TimeSpan.FromSeconds(2f));
            
        }

        public override void OnNavigatedFrom()
        {
            // Destroys the pieces and unloads their textures before the base page leaves.
            this.PrepareNewLevel();
            this.StopAllCoroutines();
            base.OnNavigatedFrom();
        }

        protected override string GetGameName()
        {
            return "Forming";
        }

        public override void OnNavigatedFromCompleted()
        {
            // Balances the subscription made in OnNavigatedTo, so visits don't pile up extra
            // handlers.
            this.PointerManipulationReporter.Manipulated -= this.OnPointerManipulation;

            this.ContainerParts.SetActive(false);
            BubbleFactory.Clear();
            LetterBuilder.Clear();
            this.StopAllCoroutines();
            base.OnNavigatedFromCompleted();
        }

        private void InitDragHint(TimeSpan firstInterval)
        {
            var activePieces = this.Pieces.FindAll(a => !a.IsSnapped);
            // After the last snap no piece is left, and no hint starts.
            if (activePieces.Count == 0) return;
            
            // The hint targets the piece with the highest depth, which is the one drawn on top;
            // its start and end points are captured now, not when the hint plays.
            var piece = activePieces.Find(a => a.View.depth == activePieces.Max(x => x.View.depth));
            var from = piece.transform.localPosition;
            var to = piece.TargetPosition;

            this._pieceHint = new RepeatHint(this.gameObject, TimeSpan.FromSeconds(7f), TimeSpan.FromSeconds(7f), 100, () =>
            {
                this.DragHint.Init(from, to, TimeSpan.FromSeconds(1), piece.transform, true, TimeSpan.FromSeconds(1), true);
                this.DragHint.Play();
                return TimeSpan.FromSeconds(5);
            });
            this._pieceHint.StartWithFirstInterval(firstInterval);
        }

        private void InitTapHint()
        {
            this._nextButtonHint = new RepeatHint(this.gameObject, TimeSpan.FromSeconds(1f), TimeSpan.FromSeconds(7f), 100, () =>
            {
                this.TapHint.TargetPosition = this.NextButton.transform.position;
                this.TapHint.Play();

                return TimeSpan.FromSeconds(5);
            });
            this._nextButtonHint.StartWithFirstInterval(TimeSpan.FromSeconds(1f));
        }

        private void StopDragHint()
        {
            this._pieceHint.Stop();
            this.DragHint.Stop();
        }

        private void StopTapHint()
        {
            // The tap hint exists only after a letter has been completed, so it can still be null
            // here.
            if (this._nextButtonHint == null) return;

            this._nextButtonHint.Stop();
            this.TapHint.Stop();
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            // With no active piece the batch is searched for a grab; otherwise only the grabbing
            // pointer is followed.
            if (this._activePiece == null)
            {
                // Move counts as well as Down, so a finger sliding onto a piece picks it up.
                var downPointers = pointers.Where(p => p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move);
                foreach (var p in downPointers)
                {
                    var pos = this.GetScaledCentredPosition(p);
                    // Among unsnapped pieces the deepest-drawn, that is the topmost, piece near
                    // the touch wins.
                    var piece = this.Pieces.Where(p1 => !p1.IsSnapped).OrderByDescending(p1 => p1.View.depth).FirstOrDefault(p1 => p1.IsNearly(pos));
                    if (piece != null)
                    {
                        this.StopDragHint();
                        this.SetButtonsVisible(false);

                        this._activePiece = piece;
                        this._indexOfActiveTouch = p.Id;
                        this._dragAndDropDelta = (Vector2)this._activePiece.transform.localPosition - pos;
                        this.UpPiece(this._activePiece);
                    }
                }
            }
            else
            {
                // Other pointers are ignored, and a batch without the grabbing pointer changes
                // nothing.
                var pointer = pointers.FirstOrDefault(p => p.Id == this._indexOfActiveTouch);
                if (pointer == null) return;

                // Releasing leaves the piece where it is and restarts the drag hint after seven
                // seconds.
                if (pointer.Action == PointerActionEnum.Up)
                {
                    this._activePiece = null;
                    this.InitDragHint(TimeSpan.FromSeconds(7f));
                }
                else
                {
                    this._activePiece.MoveTo(this.GetScaledCentredPosition(pointer) + this._dragAndDropDelta, this._scaleCoeff);

                    // Snapping happens during the drag, as soon as the piece comes within range of
                    // its target, not on release.
                    if (this._activePiece.IsNearlyToTargetPosition(this._activePiece.transform.localPosition, this._activePiece.TargetPosition))
                    {
                        this.MediaPlayer.PlaySound("Acts/Forming/snap", false);
                        this._activePiece.SnapOnTargetPosition();
                        this._activePiece = null;
                        // For example, a letter built from four pieces starts at 4, and the fourth
                        // snap brings it to 0 and completes the letter.
                        --this.AmountParts;
                        this.InitDragHint(TimeSpan.FromSeconds(7f));
                        if (this.AmountParts <= 0)
                        {
                            this.PuzzleCollected();
                        }
                        this._activePiece = null;
                    }
                }
            }
        }

        private void UpPiece(LetterPiece piece)
        {
            var pieces = this.Pieces.Where(p => !p.IsSnapped).ToList();

            // The extra 0 keeps Max from throwing on an empty list, and max plus 5 puts the
            // grabbed piece above all the others.
            var max = Enumerable.Concat(pieces.Select(t => t.View.depth), new[] { 0 }).Max();
            piece.View.depth = max + 5;

            // Depths are then compacted in order to 20, 25, 30 and so on, keeping them small
            // across many grabs. For example, depths 4, 5 and 6 with the depth-4 piece grabbed
            // become 11, 5 and 6, then 30, 20 and 25. Snapped pieces keep their low creation
            // depths and stay below.
            var otherPieces = pieces.OrderBy(p => p.View.depth).ToList();
            const int baseDepth = 20;
            for (var i = 0; i < otherPieces.Count; i++)
            {
                otherPieces[i].View.depth = baseDepth + i * 5;
            }
        }

        private Vector2 GetScaledCentredPosition(Pointer pointer)
        {
            // Turns a screen pixel position into local units centred on the screen. For example, a
            // 1920 by 1080 screen, a pointer at (1160, 540) and a scale of 0.5 give (200, 0) / 0.5
            // = (400, 0).
            return ((Vector2)pointer.Position - Assets.FenvilorLib.Unity3D.Layout.Stretch.ScreenSize * 0.5f) / this._scaleCoeff;
        }

        private IEnumerator PlayIntroSound()
        {
            yield return new WaitForSeconds(1);
            this.MediaPlayer.PlaySound("Acts/Forming/build_letters", false);
        }

        private void PrepareNewLevel()
        {
            // Each piece's texture is unloaded before its object is destroyed, and then the piece
            // and target lists are emptied.
            this.SetButtonsVisible(true);
            LetterBuilder.StopAnimation();
            foreach (LetterPiece part in this.Pieces)
            {
                EntryPointBase.ResourcesLoader.Unload(part.View.mainTexture);
                Destroy(part.gameObject);
            }
            this.Pieces.Clear();

            this._correctPositions.Clear();
        }

        private void OnTaskClick(bool next)
        {
            this.StopTapHint();
            this.StopDragHint();
            if (next)
            {
                // Next does nothing once the completed count has reached the letter count in an
                // unfinished set.
                if (this._indexTask >= this._indexForShow && !this.IsSetFinished)
                {
                    return;
                }

                // Wraps forward, so with five letters index 4 goes to 0; Prev below wraps 0 to the
                // last letter.
                this._indexLetter++;

                if (this._indexLetter >= this._lettersList.Count)
                {
                    this._indexLetter = 0;
                }
            }
            else
            {
                this._indexLetter--;
                if (this._indexLetter < 0)
                {
                    this._indexLetter = this._lettersList.Count - 1;
                }
                if (this._indexLetter >= this._lettersList.Count)
                {
                    this._indexLetter = 0;
                }
            }

            // The old pieces are destroyed before the new letter's pieces are generated.
            this.PrepareNewLevel();
            this._letter = this._lettersList[this._indexLetter];
            this.GenerateParts();
            this.InitDragHint(TimeSpan.FromSeconds(7f));
        }

        /// <summary>
        /// Builds piece partNumber of the current letter at its scatter spot; returns false when
        /// the prefab has no UITexture, and that piece is then not counted.
        /// </summary>
        private bool CreatePart(int partNumber, Vector2 targetPosition)
        {
            // Part numbers start at 1, so scatter spots 1 to 5 are used, and part 6 or higher
            // falls back to (1, 1).
            Vector2 pos = this.GetStartPosition(partNumber);

            // The prefab path uses "_part" and the texture path below uses "_part_", both built
            // from the letter and the part number.
            var part = EntryPointBase.ResourcesLoader.Load<GameObject>("Images/Forming/Parts/" + this._letter + "_part" + partNumber).GetComponent<UITexture>();
            if (part == null) return false;
            var partView = Instantiate(part);
            if (partView != null)
            {
                var texture = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/Forming/" + this._letter + "_part_" + partNumber);
                partView.mainTexture = texture;
                partView.width = texture.width;
                partView.height = texture.height;
                var letterPart = partView.gameObject.AddComponent<LetterPiece>();
                partView.transform.parent = this.ContainerParts.transform;
                partView.transform.localPosition = pos;
                partView.transform.localScale = new Vector3(1, 1, 1);
                letterPart.View = partView;
                letterPart.TargetPosition = targetPosition;
                this.Pieces.Add(letterPart);
                // Each created piece is drawn one level above the piece before it.
                partView.depth = this._lastLayer;
            }
            return true;
        }

        private void GenerateParts()
        {
            LetterBuilder.LoadLetter(false, this._letter);
            List<Vector2> correctPositions = LettersPosition.GetLetterPositions(this._letter); //correct positions for this letter
            // Pieces that fail to load take no depth level and no target. With four pieces the
            // depths are 3, 4, 5 and 6, and the last piece is then raised to 8.
            this._lastLayer = 3;
            for (var i = 0; i < correctPositions.Count; i++)
            {
                bool created = this.CreatePart(i + 1, correctPositions[i]);
                if (created)
                {
                    this._correctPositions.Add(correctPositions[i]);
                    this._lastLayer++;
                }
            }
            this._lastLayer++;
            // At least one piece must have been created, or this index is -1.
            this.Pieces[this.Pieces.Count - 1].View.depth = this._lastLayer;
            this.AmountParts = this._correctPositions.Count;
        }

        private Vector2 GetStartPosition(int index) // generation start positions
        {
            if (index < 0 || index >= this._possiblePositions.Count)
            {
                return Vector2.one;
            }
            // Index 0 is never requested by CreatePart.
            return this._possiblePositions[index];
        }

        private void PuzzleCollected()
        {
            this._indexTask++;
            // Progress is saved only while the set is unfinished, and the bar fills with animation
            // up to the letter count.
            if (!this.IsSetFinished) this.OptionsProvider.FormingProgress = this._indexTask;
                if (this._indexTask <= this._indexForShow)
                {
                    this.ProgressBar.FillProgress(this._indexTask, true);
                }

            LetterBuilder.LoadLetter(true, this._letter);
            var images = this.Pieces.Select(piece => piece.View).ToList();
            // The snapped piece views are passed to the letter animation.
            LetterBuilder.ShowAnimation(images, this._formingTasksManager.LettersPath);

            // The cat raises its hand once, and the Complete handler below switches it back to a
            // looping idle.
            this.Cat.state.SetAnimation(0, "hand_up", false);

            
            // The handler removes itself once it has returned the cat to looping idle, so none
            // pile up over a visit.
            Spine.AnimationState.TrackEntryDelegate toIdle = null;
            toIdle = (entry) =>
            {
                this.Cat.state.Complete -= toIdle;
                this.Cat.state.SetAnimation(0, "idle_1", true);
            };
            this.Cat.state.Complete += toIdle;

            // Finishing the last letter of an unfinished set resets saved progress to 0 and opens
            // the rewards page after five seconds; otherwise Next and Prev return with a tap hint
            // pointing at Next.
            if (this._indexTask >= this._indexForShow && !this.IsSetFinished)
            {
                this.OptionsProvider.FormingProgress = this._indexTask = 0;
                this.NavigateToRewardsPage(TimeSpan.FromSeconds(5), 2, null, null);
            }
            else
            {
                this.SetButtonsVisible(true);
                this.InitTapHint();
            }
        }

        private void SetButtonsVisible(bool visible)
        {
            this.NextButton.gameObject.SetActive(visible);
            this.PrevButton.gameObject.SetActive(visible);
        }
    }
}
