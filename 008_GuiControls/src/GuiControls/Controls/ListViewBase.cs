/*
 * Arranges fixed-size cells in a grid inside a scrollable panel: they flow left to right and wrap
 * to a new row when the next cell would not fit. The available row width is computed in Init as
 * the client width minus the scrollbar width, so Init must run before AddCell. UpdateCell and
 * DeleteCell move cells lying below a changed cell vertically and keep the scroll position;
 * neither changes _nextCellLeft or _nextCellTop.
 */
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;


namespace GuiControls.Controls
{
   public class ListViewBase<T>: ScrollablePanel where T : IFrameControl
   {
      /// <summary>
      /// Row width available for cells; the wrap test in AddCell compares against it.
      /// </summary>
      private int _cellsWidthAvail;
      private int _nextCellLeft;
      private int _nextCellTop;

      private int _leftPadding;
      private int _topPadding;

      /// <summary>
      /// Every added cell is locked to this size.
      /// </summary>
      public int CellWidth  { get; set; } = 100;
      public int CellHeight { get; set; } = 100;

      /// <summary>
      /// Narrows the guest width by the scrollbar width plus spacing; the bar is forced visible in
      /// the constructor.
      /// </summary>
      public override Rectangle GuestArea
      {
         get
         {
            Rectangle area = base.GuestArea;

            int vscrollWidth = SysConfig.Gui.Scrollbar.ScrollbarWidth;
            int spacing = SysConfig.Gui.Common.ControlSpacing;

            return new Rectangle(area.X, area.Y, ClientRectangle.Width - vscrollWidth - spacing, area.Height);
         }
      }

      //--------------------------
      #region serialization methods

      public override SaveBlock Serialize()
      {
         SaveBlock sb = base.Serialize();

         sb.Childs.Add(_nextCellLeft.ToBlock());
         sb.Childs.Add(_nextCellTop.ToBlock());
         sb.Childs.Add(_leftPadding.ToBlock());
         sb.Childs.Add(_topPadding.ToBlock());
         sb.Childs.Add(CellWidth.ToBlock());
         sb.Childs.Add(CellHeight.ToBlock());
         sb.Childs.Add(_cellsWidthAvail.ToBlock());

         return sb;
      }

      public override int Deserialize(SaveBlock block)
      {
         int index = base.Deserialize(block);

         _nextCellLeft = block.Childs[index + 0].ToInt();     // !WARNING! update the indices when serialization schema changes
         _nextCellTop = block.Childs[index + 1].ToInt();
         _leftPadding = block.Childs[index + 2].ToInt();
         _topPadding = block.Childs[index + 3].ToInt();

         CellWidth = block.Childs[index + 4].ToInt();
         CellHeight = block.Childs[index + 5].ToInt();
         _cellsWidthAvail = block.Childs[index + 6].ToInt();

         // Seven blocks are consumed after the base class's.
         return index + 6 + 1;                                // !WARNING! update the last value, when serialization schema changes
      }
      #endregion
      //--------------------------

      public ListViewBase()
      {
         ForceVScrollVisible = true;
         Name = "Scrollable area - listview";
         AnchorType = EAnchorType.TopLeft;
         AnchorX = 0;
         AnchorY = 0;
         LockHeight(250);
         LockWidth(250);
         Border = new Sides(0);
         Padding = new Sides(0);

         FrameDrawingMethod = EFrameDrawingMethod.DefaultOnly;
         FaceDrawingMethod = EFaceDrawingMethod.TruecolorNonTransparent;

         FaceTrueColor = SysConfig.Gui.Common.TrueColor;
         FaceTintColor = SysConfig.Gui.Common.FaceTint;
         BorderTintColor = SysConfig.Gui.Common.BorderTint;
      }

      public override void Init()
      {
         base.Init();

         int vscrollWidth = SysConfig.Gui.Scrollbar.ScrollbarWidth;
         // Computed from the current client width, so resizing after Init leaves the old value.
         _cellsWidthAvail = ClientRectangle.Width - vscrollWidth;

         _contentContainer.Padding = new Sides(_leftPadding, _topPadding, _leftPadding, _topPadding);
         _contentContainer.MarkChanged();
         _contentContainer.Init();
         _contentContainer.UpdateBeforeInput();
      }

      /// <summary>
      /// After placing the cell, the test checks whether the cell after it would still fit.
      /// Example: a width of 320, cells of 100 and spacing 4 place cells at 0, 104 and 208, then
      /// 208 + 204 = 412 exceeds 320, so the next row starts at top 104.
      /// </summary>
      public void AddCell(T cellContent)
      {
         int spacing = SysConfig.Gui.Common.ControlSpacing;

         cellContent.LockWidth(CellWidth);
         cellContent.LockHeight(CellHeight);
         cellContent.AnchorType = EAnchorType.TopLeft;
         cellContent.AnchorX = 0;
         cellContent.AnchorY = 0;

         cellContent.Init();
         cellContent.Offset(_nextCellLeft, _nextCellTop);

         AddGuestControl(cellContent);
         Refresh();
         cellContent.Refresh();

         if (_nextCellLeft + 2 * CellWidth + spacing > _cellsWidthAvail)
         {
            _nextCellLeft = 0;
            _nextCellTop = _nextCellTop + CellHeight + spacing;
         }
         else
         {
            _nextCellLeft = _nextCellLeft + CellWidth + spacing;
         }
      }

      /// <summary>
      /// Moves the replacement onto the original's corner and stores it under its own Id. Cells
      /// with a greater top move by the height difference, which can also move cells in the same
      /// row that happen to sit lower.
      /// </summary>
      public void UpdateCell(string originalControlId, T control)
      {
         control.Refresh();

         IBasicControl original = (IBasicControl)GuestContentDictionary[originalControlId];

         int originalTop    = original.Top;
         int originalLeft   = original.Left;
         int originalHeight = original.Height;

         int newTop    = control.Top;
         int newLeft   = control.Left;
         int newHeight = control.Height;

         int dY = originalTop    - newTop;
         int dX = originalLeft   - newLeft;
         int dH = newHeight      - originalHeight;

         control.Offset(dX, dY);
         control.Sink_TooltipAvailable_Trg = Sink_TooltipAvailable_Trg;

         GuestContentDictionary.TryRemove(originalControlId, out _);
         control.Init();

         foreach (IGuiControl guestControl in GuestContentDictionary.Values)
         {
            if (((IBasicControl)guestControl).Top > originalTop)
            {
               ((IAnchorable)guestControl).Offset(0, dH);
            }
         }

         GuestContentDictionary.TryAdd(control.Id, control);

         int prevPosition = _vScroll.GetScroll();

         Refresh();

         _vScroll.TrySetScroll(prevPosition);
      }

      /// <summary>
      /// Cells below the removed one move up by its height plus spacing. Cells later in the same
      /// row keep their position, so the grid is not reflowed.
      /// </summary>
      public void DeleteCell(string originalControlId)
      {
         int spacing = SysConfig.Gui.Common.ControlSpacing;

         IBasicControl original = (IBasicControl)GuestContentDictionary[originalControlId];

         int originalTop    = original.Top;
         int originalHeight = original.Height;

         GuestContentDictionary.TryRemove(originalControlId, out _);

         foreach (IGuiControl guestControl in GuestContentDictionary.Values)
         {
            if (((IBasicControl)guestControl).Top > originalTop)
            {
               ((IAnchorable)guestControl).Offset(0, -originalHeight- spacing);
            }
         }

         int prevPosition = _vScroll.GetScroll();

         // Only the inner panel is refreshed here before the scroll position is restored.
         _innerPanel.Refresh();

         _vScroll.TrySetScroll(prevPosition);
      }

      public void Clear()
      {
         // Null-conditional, so Clear works even when the guest dictionary is absent.
         GuestContentDictionary?.Clear();
         Refresh();

         _nextCellLeft = 0;
         _nextCellTop = 0;
      }

      public int GetSliderPos()
      {
         return _vScroll.GetScroll();
      }

      public void SetSliderPos(int pos)
      {
         _vScroll.TrySetScroll(pos);
      }
   }
}
