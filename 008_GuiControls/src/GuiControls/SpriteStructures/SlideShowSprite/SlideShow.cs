/*
 * Plays frame animations built from sprite sheets. The manager registers sheets as painters,
 * defines frames (sheet, sprite index, duration) as indices into AllFrames, and groups those
 * indices into named slide shows; PlaySlideShow starts one as CrtSlideShow. Draw renders the
 * current frame and adds Speed to its exposure count. Update moves on once that count reaches the
 * frame's duration, so timing follows Draw calls rather than Update calls. Sheets must be added
 * before the frames that use them.
 */
using GuiCommons.Serialization;
using GuiCommons.Types;
using System;
using System.Collections.Generic;
using GuiCommons.Serialization.Extensions;
using GuiControls.SpriteStructures.SingleImageSprite;

namespace GuiControls.SpriteStructures.SlideShowSprite {

    public class SlideShowData {


        //config

        public int Speed { get; set; } = 1;
        public string SlideShowId { get; set; }
        public string LinkedAction { get; set; }
        public GuiCommons.LinkableAction.LinkedAction LinkedActionAlt { get; set; }
        /// <summary>
        /// -1 loops forever; otherwise the show ends after FullLoops passes over its frames plus
        /// ExtraFrames further frames.
        /// </summary>
        public int FullLoops { get; set; }
        public int ExtraFrames { get; set; }
        public bool HideWhenDone { get; set; } = true;

        //state

        public int CrtFrame { get; set; }

        /// <summary>
        /// Running count of frames shown since the show started, unlike CrtFrame, which is the
        /// position in the show's frame list; this count decides when the show ends.
        /// </summary>
        public int CrtFrameNumber { get; set; }

        public int CrtFrameDuration { get; set; }

        /// <summary>
        /// Accumulates Speed on every Draw and is reset to 0 whenever the frame changes.
        /// </summary>
        public int CrtFrameExposes { get; set; }

        public bool Done { get; set; }

        public SingleImagePainter CrtPainter { get; set; }

        public int CrtSpriteNo { get; set; }

    }

    public class SlideShowFrameData {

        public SingleImagePainter Painter { get; set; }
        public int SpriteNo { get; set; }
        public int Duration { get; set; }

    }

    public class SlideShowManager {


        // state
        public float Scale { get; set; } = 1;
        public int StretchToWidth { get; set; } = 1;
        public int StretchToHeight { get; set; } = 1;
        public int Top { get; set; }
        public int Left { get; set; }
        public bool IsStretch { get; set; }

        public void Update() {
            UpdateFrame();
        }

        public List<SlideShowFrameData> AllFrames { get; set; } = new List<SlideShowFrameData>();
        public Dictionary<string, List<int>> SlideShows { get; set; } = new Dictionary<string, List<int>>(); //nume vs frame-uri
        public Dictionary<string, SingleImagePainter> SpriteSheets { get; set; } = new Dictionary<string, SingleImagePainter>();

        public SlideShowData CrtSlideShow { get; set; }
        /// <summary>
        /// While paused, Update does not advance, but Draw still adds exposures, so a frame can
        /// change on the first Update after resuming.
        /// </summary>
        public bool Paused { get; set; } = false;

        /// <summary>
        /// Loads the texture at once; an existing id is replaced, but frames defined earlier keep
        /// the old painter.
        /// </summary>
        public void AddSpriteSheet(string id, string cmName, string textureId, int textureRows, int textureColumns) {
            SingleImagePainter xSpriteSheet = new SingleImagePainter() {CMName = cmName, TextureId = textureId, TextureColumns = textureColumns, TextureRows = textureRows};
            xSpriteSheet.LoadContent();
            if (SpriteSheets.ContainsKey(id)) {
                SpriteSheets[id] = xSpriteSheet;
            }
            else {
                SpriteSheets.Add(id, xSpriteSheet);
            }
        }

        /// <summary>
        /// The returned index into AllFrames is what AddSlide expects; an unregistered sheet id
        /// throws from the dictionary lookup.
        /// </summary>
        public int DefineFrame(string spriteSheetId, int spriteNo, int duration) {
            SlideShowFrameData xFr = new SlideShowFrameData() {Duration = duration, SpriteNo = spriteNo, Painter = SpriteSheets[spriteSheetId]};

            int xCrt = AllFrames.Count;
            AllFrames.Add(xFr);
            return xCrt;
        }

        public void AddSlide(string slideShowId, int frameId) {
            if (!SlideShows.ContainsKey(slideShowId)) {
                List<int> xFrames = new List<int>();
                SlideShows.Add(slideShowId, xFrames);
            }

            SlideShows[slideShowId].Add(frameId);
        }

        /// <summary>
        /// Returns without change when there are no frames or the id is unknown; otherwise any
        /// running show is replaced and playback restarts at the first slide.
        /// </summary>
        public void PlaySlideShow(string slideShowId, string linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone) {
            if (AllFrames == null || AllFrames.Count == 0) {
                return;
            }

            if (SlideShows == null || SlideShows.Count == 0) {
                return;
            }

            if (!SlideShows.ContainsKey(slideShowId)) {
                return;
            }

            CrtSlideShow = new SlideShowData() {
                    ExtraFrames = extraFrames, FullLoops = fullLoops, LinkedAction = linkedAction, SlideShowId = slideShowId, Speed = speed, HideWhenDone = hideWhenDone, CrtPainter = AllFrames[SlideShows[slideShowId][0]].Painter
            };
            SetCrtFrame(0);
        }

        public void PlaySlideShow(string slideShowId, GuiCommons.LinkableAction.LinkedAction linkedAction, int fullLoops, int extraFrames, int speed, bool hideWhenDone) {
            if (AllFrames == null || AllFrames.Count == 0) {
                return;
            }

            if (SlideShows == null || SlideShows.Count == 0) {
                return;
            }

            if (!SlideShows.ContainsKey(slideShowId)) {
                return;
            }

            CrtSlideShow = new SlideShowData() {
                    ExtraFrames = extraFrames, FullLoops = fullLoops, LinkedActionAlt = linkedAction, SlideShowId = slideShowId, Speed = speed, HideWhenDone = hideWhenDone, CrtPainter = AllFrames[SlideShows[slideShowId][0]].Painter
            };
            SetCrtFrame(0);
        }

        private void UpdateFrame() {
            if (Paused) {
                return;
            }

            if (CrtSlideShow == null) {
                return;
            }

            if (CrtSlideShow.Done) {
                return;
            }

            // Exposures must reach the duration. With Duration 10 and Speed 3, draws bring the
            // count to 3, 6, 9, 12, so the frame changes at the first Update after the fourth
            // draw.
            if (CrtSlideShow.CrtFrameDuration > CrtSlideShow.CrtFrameExposes) {
                return;
            }

            int xNewFrame = CrtSlideShow.CrtFrame + 1; // continua linear, se suprapune cu 0 cand e nevoie
            int xFrameCount = SlideShows[CrtSlideShow.SlideShowId].Count;
            int xNewNumber = CrtSlideShow.CrtFrameNumber + 1;
            CrtSlideShow.CrtFrameNumber++;
            // Unlimited playback wraps the running count onto the frame list.
            if (CrtSlideShow.FullLoops == -1) {
                // nelimitat
                xNewFrame = xNewNumber % xFrameCount;
                SetCrtFrame(xNewFrame);
                return;
            }

            // With 3 frames, 2 loops and 2 extra, counts 1 to 6 map by modulo to frames
            // 1,2,0,1,2,0, and count 7 continues linearly to frame 1. Count 8 sets Done, so 8
            // frames are shown including the initial one. With 0 loops and 0 extra, the show is
            // done after its first frame.
            if (xNewNumber >= (xFrameCount * CrtSlideShow.FullLoops) + CrtSlideShow.ExtraFrames) {
                CrtSlideShow.Done = true;
                return;
            }

            if (xNewNumber <= (xFrameCount * CrtSlideShow.FullLoops)) {
                xNewFrame = xNewNumber % xFrameCount;
                SetCrtFrame(xNewFrame);
                return;
            }

            SetCrtFrame(xNewFrame);
        }

        private void SetCrtFrame(int crtFrameNo) {
            CrtSlideShow.CrtFrame = crtFrameNo;
            int xFrameId = SlideShows[CrtSlideShow.SlideShowId][crtFrameNo];
            SlideShowFrameData xNewFrame = AllFrames[xFrameId];
            CrtSlideShow.CrtPainter = xNewFrame.Painter;
            CrtSlideShow.CrtSpriteNo = xNewFrame.SpriteNo;
            CrtSlideShow.CrtFrameDuration = xNewFrame.Duration;
            CrtSlideShow.CrtFrameExposes = 0;

            // Near the int limit the running count drops back to the current position, which keeps
            // the modulo sequence of unlimited playback unchanged.
            if (CrtSlideShow.CrtFrameNumber >= Int32.MaxValue - 1) {
                CrtSlideShow.CrtFrameNumber = CrtSlideShow.CrtFrame;
            }
        }

        public void Draw(int offsetX, int offsetY, float scaleW, float scaleH, float rotationDegrees, int rotationCenterX, int rotationCenterY, float transparency, Color tintColor, ContainerViewport containerViewport) {
            if (CrtSlideShow == null) {
                return;
            }

            // A finished show stays on its last frame unless HideWhenDone is set.
            if (CrtSlideShow.Done && CrtSlideShow.HideWhenDone) {
                return;
            }

            if (CrtSlideShow.CrtPainter == null) {
                return;
            }

            CrtSlideShow.CrtPainter.Draw(CrtSlideShow.CrtSpriteNo, Left, Top, Scale, IsStretch, StretchToWidth, StretchToHeight, offsetX, offsetY, scaleW, scaleH, rotationDegrees, rotationCenterX, rotationCenterY, transparency, tintColor, containerViewport);

            // Counting only after a draw means a frame that is not drawn, such as a hidden
            // finished show, gains no exposure.
            CrtSlideShow.CrtFrameExposes += CrtSlideShow.Speed;
        }
    }
}
