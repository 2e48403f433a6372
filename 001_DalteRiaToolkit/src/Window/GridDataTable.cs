/*
 * Keeps a desktop DataGrid and an editable group of lines in step, treating the grid as a view
 * over the table this class extends. The constructors build the column styles once, bind the grid
 * and attach it, which hooks the grid's row and cell change events. Those events go to
 * ChangeCurrentLinev: it validates the line being left, lets subscribers veto the move, and only
 * then selects the matching group line. Refresh and the line operations push group changes back
 * into the grid. m_bInitializing stops the sinks from reacting to row changes the code makes
 * itself. Optional Up and Down buttons move the current line and renumber one field.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
 
namespace DalteRia.Toolkit.Window
{
    /// <summary>
    /// This class renders bulk operations such as the addition and manipulation
    /// of a group's lines easy.
    /// This class replaces most of the activities needed to manage a grid,
    /// and as a handler for the grid's events.
    /// </summary>
    public class GridDataTable : DataTableGInst
    {
        ///<summary>
        ///Update policy specificator for fields that belong to the PK.
        /// <br> If we are adding a new line, then andding such fields is allowed. This way the
        /// modifications we make are transmitted into the selected group.</br>
        /// <br> Otherwise, we are updating the data in a selected line, and changes to the
        /// PK fields are blocked at the Command Interpreter source module.</br>
        /// </summary>
        public enum FieldProtectionE
        {
            /// <summary>Regular update policy: same as no validation requirements</summary>
            FP_NONE,
            /// <summary>Block fields belonging to the PK</summary>
            FP_PK,
            /// <summary>Make all fields read only</summary>
            FP_ALL
        }

        // EVENTS supported
        #region LineSelected event

        private LineSelectedEventHandler q;
        /// <summary>
        /// Subscribe to this event to receive an event when the selected
        /// group's line has been changed.
        /// </summary>
        public event LineSelectedEventHandler LineSelected
        {
            // q holds the combined LineSelected handlers built by this add and remove pair.
            // Synchronized makes both accessors lock this instance, so two threads subscribing at
            // once cannot lose a delegate. OnLineSelected invokes q.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                q += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                q -= value;
            }
        }

        #endregion

        #region FieldSelected event

        /// <summary>
        /// Combined FieldSelected handlers. OnFieldSelected invokes them only when the grid's
        /// current column maps to a different Field than the one last reported in m_fldCurrent.
        /// </summary>
        private FieldSelectedEventHandler r;
        /// <summary>
        /// Subscribe to this event to receive an event when the user changes
        /// the selected field (=> different column).
        /// </summary>
        public event FieldSelectedEventHandler FieldSelected
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                r += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                r -= value;
            }
        }

        #endregion

        #region BeforeSelectingLine event

        /// <summary>
        /// Combined BeforeSelectingLine handlers. ChangeCurrentLinev invokes them after the line
        /// being left passes validation, then reads bCancel from the shared arguments. Any handler
        /// that leaves bCancel true keeps the cursor on the old line.
        /// </summary>
        private BeforeSelectingLineEventHandler s;
        /// <summary>
        /// Subscribe to this event to receive an event when one of the group's lines
        /// is about to be selected.
        /// </summary>
        public event BeforeSelectingLineEventHandler BeforeSelectingLine
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                s += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                s -= value;
            }
        }

        #endregion

        #region LineDeleted event

        /// <summary>
        /// Combined LineDeleted handlers, invoked from ListChangedSink after the base class has
        /// processed an ItemDeleted notification.
        /// </summary>
        private LineDeletedEventHandler t;
        /// <summary>
        /// Subscribe to this event to receive an event when the selected group's
        /// line has just been deleted.
        /// </summary>
        public event LineDeletedEventHandler LineDeleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                t += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                t -= value;
            }
        }

        #endregion

        #region LineInserted event

        /// <summary>
        /// Combined LineInserted handlers, invoked from ListChangedSink only when the group's line
        /// count changed while the base class processed an ItemAdded notification.
        /// </summary>
        private LineInsertedEventHandler u;
        /// <summary>
        /// Subscribe to this event to receive an event when a new line has just been inserted
        /// into the selected group.
        /// </summary>
        public event LineInsertedEventHandler LineInserted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                u += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                u -= value;
            }
        }

        #endregion

        /// <summary>
        /// Object constructor
        /// <br>Once it has been created, the object is ready to use, and I can forget
        /// about updating the grid window.</br>
        /// </summary>
        /// <param name="grp">The group we show within the grid.</param>
        /// <param name="dataGrid">The grid whose properties will be modified according
        /// to the parameters below.</param>
        /// <param name="bUseCombo">Are there columns representing answer fields that
        /// will be shown as combo boxes?</param>
        /// <param name="iMinColSize">The minimum column size (in characters).</param>
        /// <param name="iMaxColSize">The maximum column size (in characters).</param>
        public GridDataTable(Group grp, DataGrid dataGrid, bool bUseCombo, bool bUseDatePicker,
            int iMinColSize, int iMaxColSize)
            : base(grp)
        {
            // Same steps as the GroupInstance constructor, except that no group instance is
            // assigned here.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDCTOR, grp, null, "SCGridDataTable::SCGridDataTable");
            // build dataset DataTable style (or regenerate based on possible changes)
            m_eventHandler1 = null;
            // Both sink delegates are cleared before AttachedDataGrid is assigned, so its setter
            // finds nothing to unhook on this first attachment.
            m_eventHandler2 = null;
            // The style is built only if the grid holds none mapped to TableName. A grid that
            // already shows this table keeps its existing columns, widths and control types.
            if (dataGrid.TableStyles[TableName] == null)
            {
                DataGridTableStyle tableGrid;
                // BuildDataGridTableStyleO also resets m_eFieldProtection to FP_NONE. Its columns
                // are read-only only where the field is not selectable.
                tableGrid = BuildDataGridTableStyleO(dataGrid, bUseCombo, bUseDatePicker, iMinColSize, iMaxColSize);
                // The style's MappingName is TableName, so the grid uses these column styles once
                // it is bound to this table just below.
                dataGrid.TableStyles.Add(tableGrid);
            }
            // bind control to dataset
            dataGrid.SetDataBinding(this, "");
            // attach to data grid (and install event sinks)
            AttachedDataGrid = dataGrid;
            // default field protection to unprotected
            m_toolTipDebug = null;
            // The field is set directly instead of through FieldProtection, so no column flags
            // change here.
            m_eFieldProtection = FieldProtectionE.FP_NONE;
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDCTOR, grp, null, "SCGridDataTable::SCGridDataTable");
        }

        /// <summary>
        /// Object constructor
        /// <br>Once it has been created, the object is ready to use, and I won't need
        /// to update the grid window.</br>
        /// </summary>
        /// <param name="ginst">The instance of the group it represents.</param>
        /// <param name="dataGrid">The grid whose properties will be modified according
        /// to the parameters below.</param>
        /// <param name="bUseCombo">Are there columns representing answer fields that
        /// will be shown as combo boxes?</param>
        /// <param name="iMinColSize">The minimum column size (in characters).</param>
        /// <param name="iMaxColSize">The maximum column size (in characters).</param>
        public GridDataTable(GroupInstance ginst, DataGrid dataGrid, bool bUseCombo, bool bUseDatePicker,
            int iMinColSize, int iMaxColSize)
            : base(ginst)
        {
            // Same sequence as the Group constructor, with one extra step at the end that assigns
            // the instance.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDCTOR, ginst.Group, ginst, "SCGridDataTable::SCGridDataTable");
            // build dataset DataTable style (or regenerate based on possible changes)
            m_eventHandler1 = null;
            // Cleared so the AttachedDataGrid setter has no earlier handlers to remove.
            m_eventHandler2 = null;
            if (dataGrid.TableStyles[TableName] == null)
            {
                DataGridTableStyle tableGrid;
                tableGrid = BuildDataGridTableStyleO(dataGrid, bUseCombo, bUseDatePicker, iMinColSize, iMaxColSize);
                // Built only when the grid has no style for this table yet, as in the other
                // constructor.
                dataGrid.TableStyles.Add(tableGrid);
            }
            // bind control to dataset
            dataGrid.SetDataBinding(this, "");
            // attach to data grid (and install event sinks)
            AttachedDataGrid = dataGrid;
            // default field protection to unprotected
            m_toolTipDebug = null;
            m_eFieldProtection = FieldProtectionE.FP_NONE;
            // Assigned last, after the grid is attached. The overridden setter calls EndEditV,
            // which acts only once m_dataGrid is set, and Refresh writes to m_dataGrid.
            GroupInstance = ginst; // WARNING: DON'T use AttachedGInst
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDCTOR, ginst.Group, ginst, "SCGridDataTable::SCGridDataTable");
        }

        /// <summary>
        /// Optional button that moves the current line above the previous non-deleted line. The
        /// setter unhooks the click handler from any earlier button, so a replaced button stops
        /// moving lines. Assigning the same button does nothing. Assigning null only detaches the
        /// old one.
        /// </summary>
        public Button UpButton
        {
            get
            {
                return m_butUp;
            }
            set
            {
                Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::UpButton");
                if (m_butUp != value)
                {
                    if (m_evButUpClick != null && m_butUp != null)
                    {
                        m_butUp.Click -= m_evButUpClick;
                        m_evButUpClick = null;
                    }
                    m_butUp = value;
                    if (m_butUp != null)
                    {
                        // The delegate is kept in m_evButUpClick so that a later assignment can
                        // remove exactly this handler.
                        m_evButUpClick = new EventHandler(OnButUpClick);
                        m_butUp.Click += m_evButUpClick;
                        // The new button is enabled or disabled at once from the grid's current
                        // row, instead of waiting for the next row change.
                        SetUpDownButtonStatev();
                    }
                }
                Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::UpButton");
            }
        }

        /// <summary>
        /// Counterpart of UpButton for moving the current line below the next non-deleted line. It
        /// uses the same unhook, swap and hook steps with m_evButDownClick.
        /// </summary>
        public Button DownButton
        {
            get
            {
                return m_butDown;
            }
            set
            {
                Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::DownButton");
                if (m_butDown != value)
                {
                    if (m_evButDownClick != null && m_butDown != null)
                    {
                        m_butDown.Click -= m_evButDownClick;
                        m_evButDownClick = null;
                    }
                    m_butDown = value;
                    if (m_butDown != null)
                    {
                        m_evButDownClick = new EventHandler(OnButDownClick);
                        m_butDown.Click += m_evButDownClick;
                        // Set the new button's state immediately, as UpButton does.
                        SetUpDownButtonStatev();
                    }
                }
                Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::DownButton");
            }
        }

        /// <summary>
        /// Field rewritten by AutoRenumV after every Up or Down move. Null turns renumbering off.
        /// </summary>
        public Field AutoRenumField
        {
            get
            {
                return m_fldAutoRenum;
            }
            set
            {
                m_fldAutoRenum = value;
            }
        }

        /// <summary>
        /// Both the first number and the step used by AutoRenumV. With the default of 10 and three
        /// live lines, the lines get 10, 20 and 30.
        /// </summary>
        public int AutoRenumIncrement
        {
            get
            {
                return m_iAutoInc;
            }
            set
            {
                m_iAutoInc = value;
            }
        }

        /// <summary>
        /// Button state depends on the grid's CurrentRowIndex, a grid row position, and
        /// DefaultView.Count, not on group line indexes. Up is enabled only from row 1 on. Down is
        /// enabled only from row 0 to Count - 2. For example, with 4 rows and row 3 current, Up is
        /// on and Down is off. With row -1, both are off.
        /// </summary>
        private void SetUpDownButtonStatev()
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::SetUpDownButtonStatev");
            // Without an attached grid, the buttons keep whatever state they had.
            if (m_dataGrid != null)
            {
                int iCurLine = m_dataGrid.CurrentRowIndex;
                if (m_butUp != null)
                {
                    m_butUp.Enabled = (iCurLine > 0);
                }
                if (m_butDown != null)
                {
                    m_butDown.Enabled = (iCurLine >= 0 && iCurLine < DefaultView.Count - 1);
                }
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::SetUpDownButtonStatev");
        }

        protected virtual void AutoRenumV()
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::AutoRenumV");
            // Nothing is done without a field, without an instance, or when the group has no
            // lines.
            if (m_fldAutoRenum != null && m_ginst != null && m_ginst.LineCount != 0)
            {
                // keep new line selected
                int iCurLineBookmark = m_ginst.LineBookmark(m_ginst.CurrentLine);
                int iCurLine;
                // seemless update
                int i = m_iAutoInc;
                for (int j = 0; j < m_ginst.LineCount; j++)
                {
                    if (m_ginst.ThisLineState(j) != LineState.LS_DELETED)
                    {
                        m_ginst.SelectLine(j, false, false);
                        string sNewVal = i.ToString();
                        // The value is assigned only when its text differs, so lines that already
                        // hold the right number are not written to.
                        if (m_fldAutoRenum.Value != sNewVal)
                        {
                            m_fldAutoRenum.Value = sNewVal;
                            LineState e = m_ginst.ThisLineState(j);
                        }
                        i += m_iAutoInc;
                    }
                }
                // If the bookmark no longer resolves (-1), the selection stays on the last live
                // line the loop visited.
                iCurLine = m_ginst.LineFromBookmark(iCurLineBookmark);
                if (iCurLine != -1 && iCurLine != m_ginst.CurrentLine)
                {
                    m_ginst.SelectLine(iCurLine, false, false);
                }
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::AutoRenumV");
        }

        /// <summary>
        /// The order matters. The line is moved first, then renumbered, which changes and restores
        /// the selection. Refresh then cancels any pending cell edit and repositions the grid row.
        /// Only after that are LineSelected raised and the buttons updated, so listeners and
        /// buttons see the final position.
        /// </summary>
        private void MoveLinev(int iAfterLineIndex)
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::MoveLinev");
            // Receives i - 1 from the Up handler and i from the Down handler, where i is the
            // neighbouring non-deleted line.
            m_ginst.MoveLineTo(iAfterLineIndex);
            AutoRenumV();
            Refresh();
            OnLineSelected(new LineSelectedEventArgs(m_ginst.CurrentLine));
            SetUpDownButtonStatev();
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATAMETHOD, "SCGridDataTable::MoveLinev");
        }

        private void OnButUpClick(object sender, EventArgs e)
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnButUpClick");
            m_ginst.Select(false, false);
            int iCurLine = m_ginst.CurrentLine;
            // get out if nothing to do
            if (iCurLine > 0 && m_ginst.LineState != LineState.LS_DELETED)
            {
                // find previous non-deleted line
                bool bFindLine = false;
                // The loop stops at the first live line found, because bFindLine ends it. At most
                // one move happens per click.
                for (int i = iCurLine - 1; i >= 0 && !bFindLine; i--)
                {
                    if (m_ginst.ThisLineState(i) != LineState.LS_DELETED)
                    {
                        MoveLinev(i - 1);
                        bFindLine = true;
                    }
                }
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnButUpClick");
        }

        private void OnButDownClick(object sender, EventArgs e)
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnButDownClick");
            m_ginst.Select(false, false);
            int iCurLine = m_ginst.CurrentLine;
            // get out if nothing to do
            if (iCurLine != -1 && iCurLine < m_ginst.LineCount - 1 && m_ginst.LineState != LineState.LS_DELETED)
            {
                // find next non-deleted line
                bool bFindLine = false;
                // Stops after the first live line below, so each click moves the line at most
                // once.
                for (int i = iCurLine + 1; i < m_ginst.LineCount && !bFindLine; i++)
                {
                    if (m_ginst.ThisLineState(i) != LineState.LS_DELETED)
                    {
                        MoveLinev(i);
                        bFindLine = true;
                    }
                }
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnButDownClick");
        }

        // INTERNAL ROUTINES
        // the OnXxx handlers do not check internal initializing variable
        // because it is up to the caller to determine whether to fire the event
        // or not, based upon source, not contents!
        /// <summary>Event raising handler</summary>
        protected virtual void OnBeforeSelectingLine(BeforeSelectingLineEventArgs e)
        {
            // Handlers run synchronously and share one argument object, so ChangeCurrentLinev can
            // read bCancel as soon as this returns.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::OnBeforeSelectingLine");
            if (s != null)
            {
                s(this, e);
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::OnBeforeSelectingLine");
        }

        /// <summary>Event raising handler</summary>
        protected virtual void OnLineSelected(LineSelectedEventArgs e)
        {
            // Raised after Up or Down moves, insert, duplicate, successful delete and accepted row
            // changes. It is not raised when a row change is vetoed or fails validation.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::OnLineSelected");
            if (q != null)
            {
                q(this, e);
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::OnLineSelected");
        }

        /// <summary>Event raising handler</summary>
        protected virtual void OnLineDeleted(EventArgs e)
        {
            // Invoked with EventArgs.Empty, so subscribers must ask the instance which line is now
            // current.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::LineDeleted");
            if (t != null)
            {
                t(this, e);
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::LineDeleted");
        }

        /// <summary>Event raising handler</summary>
        protected virtual void OnLineInserted(EventArgs e)
        {
            // Invoked with EventArgs.Empty once the group's line count has changed after an add
            // notification.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::LineInserted");
            if (u != null)
            {
                u(this, e);
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::LineInserted");
        }

        /// <summary>Event raising handler</summary>
        protected virtual void OnFieldSelected(FieldSelectedEventArgs e)
        {
            // Carries the newly focused Field, which is null if the column has no matching field.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::FieldSelected");
            if (r != null)
            {
                r(this, e);
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDEVENT, "SCGridDataTable::FieldSelected");
        }

        /// <summary>Called internally to end update of a grid line</summary>
        public void EndEditV(bool bCancel)
        {
            // Commits or cancels the pending edit in two places. It ends the edit on the
            // DataRowView at the grid's current row and on the grid's editor for the current
            // column. It is skipped while m_bInitializing is set or without an instance or a grid.
            // Any exception is shown in a message box instead of propagating to the grid's event
            // code.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::EndEdit Cancel = " + bCancel.ToString());
            try
            {
                if (!m_bInitializing && m_ginst != null && m_dataGrid != null)
                {
                    // get current edition position
                    int i = m_dataGrid.CurrentCell.RowNumber;
                    int j = m_dataGrid.CurrentCell.ColumnNumber;
                    DataRowView drv;
                    if (i < DefaultView.Count)
                    {
                        drv = DefaultView[i];
                        if (drv != null)
                        {
                            if (bCancel)
                            {
                                drv.CancelEdit();
                            }
                            else
                            {
                                drv.EndEdit();
                            }
                        }
                    }
                    // nest, notify Grid to discard what is being edited
                    DataGridColumnStyle colStyle;
                    // The column editor is taken from the first table style. The count checks keep
                    // the indexer in range when the grid has no style or fewer columns than the
                    // current column index.
                    if (m_dataGrid.TableStyles.Count > 0 && m_dataGrid.TableStyles[0].GridColumnStyles.Count > j)
                    {
                        colStyle = m_dataGrid.TableStyles[0].GridColumnStyles[j];
                        if (colStyle != null)
                        {
                            // The grid is told to stop editing this cell too. Without this, the
                            // grid's editor could still show the text that was committed or
                            // cancelled on the row.
                            m_dataGrid.EndEdit(colStyle, i, bCancel);
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::EndEdit Cancel = " + bCancel.ToString());
        }

        /// <summary>Event sink</summary>
        protected override void OnColumnChanged(DataColumnChangeEventArgs e)
        {
            // After the base class has handled the column change, the row edit is committed at
            // once. Each cell change is therefore pushed through without waiting for the user to
            // leave the row.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnColumnChanged");
            // in case other fields need to be recomputed!
            base.OnColumnChanged(e);
            EndEditV(false);
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::OnColumnChanged");
        }

        /// <summary>
        /// Protection last applied through FieldProtection, or reset to FP_NONE when a table style
        /// is built.
        /// </summary>
        private FieldProtectionE m_eFieldProtection;
        /// <summary>
        /// This data maintains a table of which
        /// fields are protected.
        /// </summary>
        /// <see cref="FieldProtectionE">FieldProtectionE Type</see>
        public FieldProtectionE FieldProtection
        {
            get
            {
                return m_eFieldProtection;
            }
            set
            {
                Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::FieldProtection = " + value.ToString());
                // Assigning the current value does nothing. Otherwise the grid's style for
                // TableName is adjusted. m_dataGrid must be attached, because it is dereferenced.
                if (value != m_eFieldProtection)
                {
                    DataGridTableStyle tableStyle = m_dataGrid.TableStyles[TableName];
                    if (tableStyle != null)
                    {
                        // FP_ALL only sets the table-level ReadOnly and leaves each column's own
                        // flag alone. Moving back to another mode clears the table-level flag.
                        if (value == FieldProtectionE.FP_ALL)
                        {
                            tableStyle.ReadOnly = true;
                        }
                        else
                        {
                            tableStyle.ReadOnly = false;
                            Field fld;
                            foreach (DataGridColumnStyle c in tableStyle.GridColumnStyles)
                            {
                                fld = m_grp.Fields[c.MappingName];
                                if (fld != null)
                                {
                                    // Only primary key columns are touched. Other columns keep the
                                    // ReadOnly set from IsSelectable when the style was built.
                                    // Example for a selectable key field: FP_PK makes it read-only
                                    // and FP_NONE makes it editable. A key field that is not
                                    // selectable stays read-only in both modes.
                                    if (fld.IsPrimaryKey)
                                    {
                                        c.ReadOnly = (value == FieldProtectionE.FP_PK
                                                        || !fld.IsSelectable);
                                    }
                                }
                            }
                        }
                    }

                    // The value is stored even when the grid has no matching style. In that case
                    // nothing visible changes.
                    m_eFieldProtection = value;
                }
                Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::FieldProtection = " + value.ToString());
            }
        }

        private int FindFirstNonDeletedLinei(int iLine)
        {
            int iLineCount = m_ginst.LineCount;
            while (iLine + 1 < iLineCount && m_ginst.ThisLineState(iLine) == LineState.LS_DELETED)
            {
                iLine++;
            }
            while (iLine >= 0 && m_ginst.ThisLineState(iLine) == LineState.LS_DELETED)
            {
                iLine--;
            }
            return iLine;
        }

        /// <summary>Overloaded to completely refresh the grid</summary>
        public override void Refresh()
        {
            // Pending grid edits are cancelled before the base refresh rebuilds the rows, so a
            // half-typed cell is dropped instead of written into refreshed data.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::Refresh");
            EndEditV(true);			// cancel mods
            base.Refresh();
            // While this flag is set, ChangeCurrentLinev, ListChangedSink and EndEditV ignore the
            // row changes caused below. Setting CurrentRowIndex therefore does not trigger
            // validation, vetoes or LineSelected.
            m_bInitializing = true; // don't change selection WARNING: must be called before ResetLinePosV
            if (m_ginst == null)
            {
                // Without a group instance there is nothing to edit, so the whole grid is made
                // read-only.
                m_dataGrid.ReadOnly = true;
            }
            else
            {
                // Restores the grid's own ReadOnly, captured when it was attached, after an
                // earlier refresh with no instance may have forced it on.
                m_dataGrid.ReadOnly = m_bInitialGridRO; // Not ReadOnlyEdit.
                m_iCurLine = m_ginst.CurrentLine;
                // A deleted current line is replaced by the nearest live line from
                // FindFirstNonDeletedLinei, and that line is selected in the group.
                if (m_iCurLine != -1 && m_ginst.ThisLineState(m_iCurLine) == LineState.LS_DELETED)
                {
                    m_iCurLine = FindFirstNonDeletedLinei(m_iCurLine);
                    if (m_iCurLine != -1)
                    {
                        m_ginst.SelectLine(m_iCurLine, true, true);
                    }
                }
                if (m_iCurLine != -1)
                {
                    // The group line index is converted to a neutral and then a view position
                    // before it is assigned. This code keeps line, neutral and view positions as
                    // separate numberings.
                    int iCurLine = CnvNeutralPosToViewPosI(CnvLineToNeutralPosI(m_iCurLine));
                    m_dataGrid.CurrentRowIndex = iCurLine;
                }
            }
            // always do this
            SetDebugInfov();
            // Button and tooltip state are refreshed even with no instance, so they never show a
            // line that is gone.
            SetUpDownButtonStatev();		// disable first line
            m_bInitializing = false;
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::Refresh");
        }

        /// <summary>Overridden to manage display updates</summary>
        public override GroupInstance GroupInstance
        {
            get
            {
                return base.GroupInstance;
            }
            set
            {
                // Any edit in progress belongs to the outgoing instance's rows, so it is cancelled
                // before the base setter swaps the instance.
                Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, m_grp, value, "SCGridDataTable::GroupInstance");
                EndEditV(true);			// cancel mods
                base.GroupInstance = value; // this will lead to Refresh
                Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, m_grp, value, "<Exit>  SCGridDataTable::GroupInstance");
            }
        }

        private ToolTip m_toolTipDebug;
        /// <summary>
        /// ToolTip attached to the DataGrid for debug purpose 
        /// </summary>
        public ToolTip DebugTooltip
        {
            // Optional tooltip on the grid that shows line counts and the current line's state.
            // Setting it refreshes the text at once.
            get
            {
                return m_toolTipDebug;
            }
            set
            {
                m_toolTipDebug = value;
                SetDebugInfov();
            }
        }
        /// <summary>
        /// Updates the tooltip only when an instance, a tooltip and a grid are all present. "&lt;No
        /// line&gt;" means the group has no current line. "&lt;new line&gt;" means the grid row
        /// maps to no line (m_iCurLine is -1). Otherwise the text has the form "C=5/1,L=2,S=…] "
        /// followed by BuildPrimKeyValStr. The first two numbers are LineCount and
        /// DeletedLineCount, L is the current line and S is its state.
        /// </summary>
        private void SetDebugInfov()
        {
            if (m_ginst != null)
            {
                if (m_toolTipDebug != null && m_dataGrid != null)
                {
                    String strInfo;
                    if (m_ginst.CurrentLine == -1)
                    {
                        strInfo = "<No line>";
                    }
                    else if (m_iCurLine == -1)
                    {
                        strInfo = "<new line>";
                    }
                    else
                    {
                        strInfo = "C=" + m_ginst.LineCount.ToString() + "/" + m_ginst.DeletedLineCount.ToString()
                            + ",L=" + m_ginst.CurrentLine.ToString() + ",S=" + m_ginst.LineState.ToString() + "] "
                            + BuildPrimKeyValStr();
                    }
                    m_toolTipDebug.SetToolTip(m_dataGrid, strInfo);
                }
            }
        }

        /// <summary>
        /// Grid bound to this table. Almost every member dereferences it, so it must be set before
        /// they are used.
        /// </summary>
        private DataGrid m_dataGrid;
        /// <summary>
        /// The attached DataGrid is the attached/bound data control.
        ///</summary>
        public DataGrid AttachedDataGrid
        {
            get
            {
                return m_dataGrid;
            }
            set
            {
                // Both sinks are removed from the previous grid before the new one is stored.
                // Otherwise the old grid would keep calling into this object. The CurrentChanged
                // handler lives on the old grid's binding manager for this table, so it is removed
                // there.
                Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::AttachedDataGrid");
                if (m_dataGrid != null && m_eventHandler1 != null)
                {
                    m_dataGrid.BindingContext[this].CurrentChanged -= m_eventHandler1;
                    m_eventHandler1 = null;
                }
                if (m_dataGrid != null && m_eventHandler2 != null)
                {
                    m_dataGrid.CurrentCellChanged -= m_eventHandler2;
                    m_eventHandler2 = null;
                }
                m_dataGrid = value;
                // The value must not be null, because it is dereferenced here. Its ReadOnly is
                // remembered so that Refresh can restore it.
                m_bInitialGridRO = value.ReadOnly;
                m_eventHandler1 = new EventHandler(CurrentChangedSink);
                m_eventHandler2 = new EventHandler(CurrentCellChangedSink);
                // Row changes come from the binding manager and column changes from the grid. Both
                // sinks end up in ChangeCurrentLinev.
                m_dataGrid.BindingContext[this].CurrentChanged += m_eventHandler1;
                m_dataGrid.CurrentCellChanged += m_eventHandler2;
                // Cleared so that the first cell change on the new grid always raises
                // FieldSelected.
                m_fldCurrent = null;
                if (m_ginst == null)
                {
                    m_iCurLine = -1;
                }
                else
                {
                    // The group is aligned with the grid's current row. No validation or veto
                    // takes place here, unlike in ChangeCurrentLinev.
                    m_iCurLine = CnvNeutralPosToLineI(GetCurRowPosI());
                    if (m_iCurLine != -1)
                    {
                        if (m_iCurLine < m_ginst.LineCount)
                        {
                            m_ginst.SelectLine(m_iCurLine, true, true);
                        }
                        else
                        {
                            // A row that maps past the last line is reported in a message box and
                            // nothing is selected.
                            MessageBox.Show("Too many lines???");
                        }
                    }
                }
                SetDebugInfov();
                Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::AttachedDataGrid");
            }
        }

        /// <summary>
        /// Returns the neutral position of the binding manager's current row. It returns -1 when
        /// the list is empty or has no position.
        /// </summary>
        private int GetCurRowPosI()
        {
            int iNeutralPos = -1;
            DataRowView rv;
            BindingManagerBase bindMan;
            bindMan = m_dataGrid.BindingContext[this];
            if (bindMan != null)
            {
                if (bindMan.Count > 0 && bindMan.Position != -1)
                {
                    rv = (DataRowView)bindMan.Current;
                    if (rv != null)
                    {
                        iNeutralPos = GetRowNeutralPosI(rv.Row);
                    }
                }
            }
            return iNeutralPos;
        }

        /// <summary>
        /// Returns the column index of fld's column in the style named after the field's group, or
        /// -1 without such a style. ChangeCurrentLinev uses it to put the cursor on the field that
        /// failed validation.
        /// </summary>
        private int FindColPosFromNameI(Field fld)
        {
            int iRet = -1;
            DataGridTableStyle gridTabStyle;
            gridTabStyle = m_dataGrid.TableStyles[fld.Group.Name];
            if (gridTabStyle != null)
            {
                iRet = gridTabStyle.GridColumnStyles.IndexOf(
                    gridTabStyle.GridColumnStyles[fld.Name]);
            }
            return iRet;
        }

        /// <summary>
        /// Field of the column last reported through FieldSelected. It is compared so that moving
        /// within one column raises no repeat event.
        /// </summary>
        private Field m_fldCurrent;
        /// <summary>
        /// Maps a grid column index to its Field through the column style's MappingName. It returns
        /// null when the style or the field name is not found.
        /// </summary>
        private Field FindFldByColPosO(int iColPos)
        {
            Field fldRet = null;
            DataGridTableStyle gridTabStyle;
            gridTabStyle = m_dataGrid.TableStyles[m_grp.Name];
            if (gridTabStyle != null)
            {
                DataGridColumnStyle colStyle = gridTabStyle.GridColumnStyles[iColPos];
                if (colStyle != null)
                {
                    fldRet = m_grp.Fields[colStyle.MappingName];
                }
            }
            return fldRet;
        }

        /// <summary>
        /// The single path through which a grid row change reaches the group. If the row maps to
        /// the same line as m_iCurLine, nothing happens. Otherwise the line being left is validated
        /// and subscribers may veto the move. On refusal the cursor is put back, and if validation
        /// failed it lands on the failing field. Only an accepted change selects the new line and
        /// raises LineSelected.
        /// </summary>
        private void ChangeCurrentLinev()
        {
            Field fldNewPos = null;
            int iNeutralPos;
            int iNewLine, iColPos = -1;
            bool bCancelLineChange = false;

            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::ChangeCurrentLinev");
            try
            {
                // Ignored while Refresh is repositioning the grid, without an instance, or when
                // the instance is detached.
                if (!m_bInitializing && m_ginst != null && !m_ginst.IsDetached)
                {
                    iNeutralPos = GetCurRowPosI();
                    iNewLine = CnvNeutralPosToLineI(iNeutralPos);
                    if (iNewLine != m_iCurLine)
                    {
                        if (m_iCurLine != -1)
                        {
                            // Leaving a deleted line is never validated or vetoed. After
                            // ListChangedSink deletes the current line, m_iCurLine is -1, so the
                            // next line is taken without checks.
                            if (m_ginst.ThisLineState(m_iCurLine) != LineState.LS_DELETED)
                            {
                                // A non-zero result counts as a failure, and fldNewPos receives
                                // the field to focus. Validation takes precedence, so subscribers
                                // are not asked while the data is invalid.
                                if (m_ginst.Group.ValidAns(ref fldNewPos) != 0)
                                {
                                    iColPos = FindColPosFromNameI(fldNewPos);
                                    bCancelLineChange = true;
                                }
                                else
                                {
                                    BeforeSelectingLineEventArgs e = new BeforeSelectingLineEventArgs(iNewLine);
                                    OnBeforeSelectingLine(e);
                                    bCancelLineChange = e.bCancel;
                                }
                                if (bCancelLineChange)
                                {
                                    iNeutralPos = CnvNeutralPosToViewPosI(
                                        CnvLineToNeutralPosI(m_iCurLine));
                                    if (iNeutralPos == -1)
                                    {
                                        MessageBox.Show("Unable to find the row????");
                                    }
                                    else
                                    {
                                        // The cell or row is set back once the grid's change
                                        // event has returned (a grid ignores it set from inside).
                                        // That re-enters this method through the grid's change
                                        // events; the row then maps to m_iCurLine again, so that
                                        // call does nothing further.
                                        m_iPutBackRow = iNeutralPos;
                                        m_iPutBackCol = iColPos;
                                        m_dataGrid.BeginInvoke(new MethodInvoker(PutBackCursorv));
                                        iNewLine = m_iCurLine;
                                    }
                                }
                            }
                        }
                        // Reached when the move was accepted, or when the old row could not be
                        // found in the view. In the second case the line changes without
                        // LineSelected.
                        if (iNewLine != m_iCurLine)
                        {
                            m_iCurLine = iNewLine;
                            if (iNewLine != -1)
                            {
                                // m_iCurLine is updated before SelectLine, so any re-entry during
                                // selection already sees the new line. A line of -1 is never
                                // selected.
                                m_ginst.SelectLine(iNewLine, true, true);
                            }
                            if (!bCancelLineChange)
                            {
                                OnLineSelected(new LineSelectedEventArgs(iNewLine));
                            }
                        }
                    }
                }
                // Runs even while initializing or detached, so buttons and tooltip always reflect
                // the grid row.
                SetUpDownButtonStatev();
                SetDebugInfov();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // do not trigger an exception to avoid any risk of `unhandled exceptions'
                // to be raised!!!
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::ChangeCurrentLinev");
        }

        /// <summary>
        /// Puts the grid's cursor back on the row (and column, if not -1) that ChangeCurrentLinev
        /// kept.
        /// </summary>
        private void PutBackCursorv()
        {
            if (m_iPutBackCol != -1)
            {
                m_dataGrid.CurrentCell = new DataGridCell(m_iPutBackRow, m_iPutBackCol);
            }
            else
            {
                m_dataGrid.CurrentRowIndex = m_iPutBackRow;
            }
        }

        /// <summary>
        /// Called by the binding manager whenever its position moves to another row.
        /// </summary>
        private void CurrentChangedSink(Object sender, EventArgs e)
        {
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::CurrentChangedSink");
            ChangeCurrentLinev();
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::CurrentChangedSink");
        }

        /// <summary>
        /// Reports a column change as FieldSelected, then checks for a row change. Calling
        /// ChangeCurrentLinev for every cell move does nothing extra when the row stays the same.
        /// </summary>
        private void CurrentCellChangedSink(Object sender, EventArgs e)
        {
            Field fldPrevious = null;

            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::CurrentCellChangedSink");
            try
            {
                // The column index is mapped to its Field, and FieldSelected is raised only when
                // that Field differs from m_fldCurrent.
                fldPrevious = FindFldByColPosO(m_dataGrid.CurrentCell.ColumnNumber);
                if (fldPrevious != m_fldCurrent)
                {
                    m_fldCurrent = fldPrevious;
                    OnFieldSelected(new FieldSelectedEventArgs(fldPrevious));
                }
                ChangeCurrentLinev(); // seems that changing cells can put us out of line
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
                // do not trigger an exception to avoid any risk of `unhandled exceptions'
                // to be raised!!!
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::CurrentCellChangedSink");
        }

        /// <summary>Event sink</summary>
        protected override void ListChangedSink(object sender, ListChangedEventArgs e)
        {
            // Handles list notifications in two phases around the base class. Line count and
            // deleted-row mapping are read before the base updates the group. Events are raised
            // after it, once the group reflects the change. The base call is made even while
            // initializing.
            int iNeutralRow, iLinePos;
            int iLineCount = 0;
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDSINK, "SCGridDataTable::ListChangedSink = " + e.ListChangedType.ToString());
            try
            {
                // "!m_bInitializing" added as we don't want to update back the DataGrid/m_grp
                // in case of m_bInitializing=true
                if (!m_bInitializing && m_ginst != null && !m_ginst.IsDetached)
                {
                    switch (e.ListChangedType)
                    {
                        case ListChangedType.ItemAdded:
                            // The count before the base call lets the check below tell whether a
                            // line was really added. For example, 4 before and 5 after raises
                            // LineInserted, while 4 and 4 stays silent.
                            iLineCount = m_ginst.LineCount; // record (may be different after call)
                            break;
                        case ListChangedType.ItemChanged:
                            break;
                        case ListChangedType.ItemDeleted:
                            // The deleted row's view index is mapped to a line now, before the
                            // base class removes it.
                            iNeutralRow = e.NewIndex;
                            iLinePos = CnvNeutralPosToLineI(CnvViewPosToNeutralPosI(iNeutralRow));
                            if (iLinePos == m_ginst.CurrentLine)
                            {
                                // Clearing m_iCurLine lets the next ChangeCurrentLinev select a
                                // line without validating or vetoing the line that was just
                                // deleted.
                                m_iCurLine = -1; // no current line displayed!
                                Trace(TraceTypeE.TT_NONE, TraceCatE.TC_GRIDSINK, "SCGridDataTable::ListChangedSink Select line -1!");
                            }
                            break;
                        case ListChangedType.ItemMoved:
                            break;
                        case ListChangedType.Reset: // don't do that: No reset on the GridDataTable should be made here.
                            break;
                    }
                }
                base.ListChangedSink(sender, e); // let base-class take advantage of notification
                if (!m_bInitializing && m_ginst != null && !m_ginst.IsDetached)
                {
                    if (e.ListChangedType == ListChangedType.ItemDeleted)
                    {
                        OnLineDeleted(EventArgs.Empty);
                    }
                    // fire this event only if the line has been actually inserted into the group.
                    else if (e.ListChangedType == ListChangedType.ItemAdded)
                    {
                        // Compared against the count saved before the base call.
                        if (iLineCount != m_ginst.LineCount)
                        {
                            OnLineInserted(EventArgs.Empty);
                        }
                    }
                }
                // The tooltip is updated after every notification so the counts shown stay
                // current.
                SetDebugInfov();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
                // do not trigger an exception to avoid any risk of `unhandled exceptions'
                // to be raised!!!
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDSINK, "SCGridDataTable::ListChangedSink = " + e.ListChangedType.ToString());
        }

        /// <summary>
        /// Use this procedure to modify how the given column must be rendered.
        /// <br>For example, you can say that a given column has combo boxes.</br>
        /// </summary>
        ///<param name="fld">The column that has <paramref name="eType"/> controls.
        ///<br>Each column is handled by a
        ///<see cref="DalteRia.Toolkit.Window.DataGridColumn">DataGridColumn</see> object.</br></param>
        ///<param name="eType">The type of control:
        ///<see cref="CtlType.CT_DPDL">Drop-down list box</see>, date picker or standard edit box.</param>
        ///<param name="bShowDesc">Only relevant for combo boxes: show (decode) a given code
        ///from the table it belongs to.</param>
        ///<param name="bListDesc">Only relevant for combo boxes.</param>
        public void SetColumnControlType(Field fld, CtlType eType, bool bShowDesc, bool bListDesc)
        {
            // Only columns built as DataGridColumn are changed. A missing style or column, or any
            // other column style, makes this a no-op. CT_DPDL turns the column into a combo and
            // applies both description flags. CT_DATE uses the date picker. Any other type returns
            // to a plain edit box, and for those the description flags are ignored.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::SetColumnControlType Field = " + fld.Name + " Type = " + eType.ToString());
            DataGridTableStyle tableStyle = m_dataGrid.TableStyles[TableName];
            if (tableStyle != null)
            {
                DataGridColumnStyle colStyle = tableStyle.GridColumnStyles[fld.Name];
                if (colStyle is DataGridColumn)
                {
                    DataGridColumn gridCol = (DataGridColumn)colStyle;
                    switch (eType)
                    {
                        case CtlType.CT_DPDL:
                            gridCol.ColStyle = DataGridColumn.ColStyleE.CS_COMBO;
                            gridCol.ShowDescription = bShowDesc;
                            gridCol.ListDescription = bListDesc;
                            break;
                        case CtlType.CT_DATE:
                            gridCol.ColStyle = DataGridColumn.ColStyleE.CS_DATE;
                            break;
                        default:
                            gridCol.ColStyle = DataGridColumn.ColStyleE.CS_STD;
                            break;
                    }
                }
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::SetColumnControlType Field = " + fld.Name + " Type = " + eType.ToString());
        }

        /// <summary>
        /// Overloaded version of
        ///<see cref="DalteRia.Toolkit.Window.GridDataTable.SetColumnControlType(Field,CtlType,bool,bool)">SetColumnControlType</see>.
        /// </summary>
        public void SetColumnControlType(Field fld, CtlType eType)
        {
            // Uses true for both description flags.
            SetColumnControlType(fld, eType, true, true);
        }

        /// <summary>
        /// En/disable User flag fields being shown (default is true)
        /// <br>Answer fields in groups may be configured to be user flag fields.</br>
        /// <br>Setting this to false, allows you to hide such fields.</br>
        /// </summary>
        public bool IsUserFlagFieldShown
        {
            // Read only by IsFieldShown while a table style is built. Changing it later does not
            // add or remove columns that already exist.
            get
            {
                return m_bShowUserFlagFld;
            }
            set
            {
                m_bShowUserFlagFld = value;
            }
        }



        /// <summary>
        /// The grid's ReadOnly as it was when attached. Refresh restores it whenever an instance is
        /// present.
        /// </summary>
        private bool m_bInitialGridRO;
        /// <summary>
        /// A field gets a column only if it is visible and, when it is a user flag field, only
        /// while m_bShowUserFlagFld is true.
        /// </summary>
        protected bool IsFieldShown(Field fld)
        {
            bool bIsVisible = (fld.IsVisible && (!fld.IsUserFlagOn || m_bShowUserFlagFld)); //TRAP: User flags disabled
            return bIsVisible;
        }

        /// <summary>
        /// This procedure builds a Grid for the
        /// <see cref="DalteRia.Toolkit.Window.DataTableGInst">DataTableGInst</see>
        /// derived class. It also sets the parameters needed to use this data binding.
        /// </summary>
        public DataGridTableStyle BuildDataGridTableStyleO(DataGrid dataGrid, bool bUseCombo, bool bUseDatePicker, int iMinColSize, int iMaxColSize)
        {
            // Builds one column per shown field, with its control type and a pixel width measured
            // on the grid itself. iMinColSize should not exceed iMaxColSize, because the clamped
            // length is cut from a string of iMaxColSize characters. The grid's window handle is
            // used for measuring. The graphics object is disposed once every column has been
            // measured.
            DataGridTableStyle tableStyle;
            DataGridColumnStyle colStyle;
            PropertyDescriptorCollection gridCollDescColl;
            PropertyDescriptor colDesc;
            Graphics dataGridDC;
            float sizeTitle, sizeValue;
            int maxSize;
            int comboMaxSize = 0;
            string sizeString;

            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::BuildDataGridTableStyle");

            // create user size string
            string columnsize = new string('0', iMaxColSize);
            // retrieve data grid device context
            dataGridDC = Graphics.FromHwnd(dataGrid.Handle);

            // initialize table style
            tableStyle = new DataGridTableStyle();
            tableStyle.MappingName = TableName;
            // retrieve grid dataGridColl descriptions for filler dataGridColl styles
            gridCollDescColl = TypeDescriptor.GetProperties(this);
            // build columns for each field
            foreach (Field fld in m_grp.Fields)
            {
                if (IsFieldShown(fld))
                {
                    // The property descriptor is looked up by field name, ignoring case, and
                    // passed to the column.
                    colDesc = gridCollDescColl.Find(fld.Name, true);
                    colStyle = null;
                    // check for combo-box or date selection
                    switch (fld.Type)
                    {
                        // short text
                        case FieldType.CHAR:
                        // radio button
                        case FieldType.BOOLEAN:
                            if (bUseCombo)
                            {
                                colStyle = new DataGridColumn(colDesc, fld, this,
                                    DataGridColumn.ColStyleE.CS_COMBO);
                                // The combo width is the widest description plus the width of
                                // "WW". It is used below only if it exceeds the measured column
                                // width.
                                comboMaxSize = DataGridComboBoxColumn.GetDescMaxSizeI(dataGridDC, dataGrid.Font, fld) +
                                    (int)dataGridDC.MeasureString("WW", dataGrid.Font).Width;
                                // 2 extra chars.
                            }
                            break;
                        // generic date
                        case FieldType.DATE:
                        case FieldType.OTIME:
                        case FieldType.ODATIME:
                            // check whether date selection is enabled
                            if (bUseDatePicker)
                            {
                                colStyle = new DataGridColumn(colDesc, fld, this,
                                    DataGridColumn.ColStyleE.CS_DATE);
                                // comboMaxSize is reset for every non-combo column, including
                                // those that fall through to the standard branch. A combo's width
                                // therefore never carries over to the next column.
                                comboMaxSize = 0;
                            }
                            break;
                        case FieldType.INTERVAL_YM:
                            break;
                        case FieldType.INTERVAL_DT:
                            break;
                    }
                    // default to classical control
                    if (colStyle == null)
                    {
                        colStyle = new DataGridColumn(colDesc, fld, this,
                            DataGridColumn.ColStyleE.CS_STD);
                        comboMaxSize = 0;
                    }
                    colStyle.MappingName = fld.Name;
                    colStyle.HeaderText = fld.Prompt;
                    // in any case, disable edition if field is part of the PK. Map to HisFile
                    // is never editable
                    colStyle.ReadOnly = (fld.IsSelectable) ? false : true;
                    // The title is cut to iMaxColSize characters. A title that fits gets an extra
                    // "i" before it is measured, for some space between header and data.
                    sizeString = fld.Prompt;
                    if (sizeString.Length > iMaxColSize)
                    {
                        sizeString = sizeString.Substring(0, iMaxColSize);
                    }
                    else
                    {
                        sizeString += "i"; // allow us to widely space the title from the
                        // actual display that follows.
                    }
                    sizeTitle = (int)dataGridDC.MeasureString(
                        sizeString, dataGrid.HeaderFont).Width;

                    // as far as borders are concerned, don't mess with data,
                    //  the user controls borders via column size
                    maxSize = fld.MaxSize;
                    // The field's size in characters is clamped to the given range. For example,
                    // with a range of 4 to 20, MaxSize 2 measures "0000" and MaxSize 50 measures
                    // twenty zeros.
                    if (maxSize < iMinColSize)
                    {
                        maxSize = iMinColSize;
                    }
                    else if (maxSize > iMaxColSize)
                    {
                        maxSize = iMaxColSize;
                    }
                    sizeString = columnsize.Substring(0, maxSize);
                    sizeValue = (int)dataGridDC.MeasureString(
                        sizeString, dataGrid.Font).Width;
                    // update column maximum size, always allowing a minimum size
                    colStyle.Width = sizeTitle > sizeValue ? (int)sizeTitle : (int)sizeValue;
                    // Check for Combo-Box. If necessary, enlarge it
                    if (comboMaxSize > colStyle.Width)
                    {
                        colStyle.Width = comboMaxSize;
                    }
                    colStyle.NullText = "";
                    // HACK #1: 07/31/2003
                    // NullText has to be set to ""
                    // The reason is that if NullText is not ""
                    // BeginEdit will be set to false by the Framework.
                    // This would prevented a user to modifiy a field.
                    tableStyle.GridColumnStyles.Add(colStyle);
                }
            }
            // relase device context before leaving
            dataGridDC.Dispose();

            // reset field protection
            m_eFieldProtection = FieldProtectionE.FP_NONE;
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "SCGridDataTable::BuildDataGridTableStyle");
            return tableStyle;
        }

        /// <summary>
        /// This procedure returns the current row of the data binding.
        /// <br>The current row is the row where the cursor is placed upon.</br>
        /// </summary>
        public DataRow GetSelectedRow()
        {
            // Returns the DataRow under the binding manager's current position. This is a table
            // row, not a group line index. It returns null when the current view item is null.
            DataRowView rv;
            DataRow myrow = null;

            rv = (DataRowView)m_dataGrid.BindingContext[this].Current;
            if (rv != null)
            {
                myrow = rv.Row;
            }
            return myrow;
        }

        /// <summary>
        /// Avoid the problem where the binding grid might have 2 selected
        /// lines (???)
        /// </summary>
        public void ResetLinePosV()
        {
            // Makes the group select the line under the grid's current row when the two disagree.
            // It does nothing without lines, without a grid position, or when the mapped line is
            // outside 0 to LineCount - 1.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "ResetLinePosV");
            if (m_ginst != null)
            {
                int iLineCount = m_ginst.LineCount;
                if (iLineCount != 0)
                {
                    // force appropriate current line
                    int iNeutralPos = GetCurRowPosI();
                    if (iNeutralPos != -1)
                    {
                        int iLine = CnvNeutralPosToLineI(iNeutralPos);
                        if (iLine != m_ginst.CurrentLine
                            && iLine >= 0 && iLine < iLineCount)
                        {
                            m_ginst.SelectLine(iLine, true, true); // this will call refresh
                        }
                    }
                }
                SetDebugInfov();
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "<Exit>  ResetLinePosV");
        }

        #region Line operations
        ///<summary>Overloaded to place the inserted line at a meaningful position</summary>
        public override void InsertLine()
        {
            // After the base class inserts the line, LineSelected reports whichever line the
            // instance now holds as current.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "InsertLineV");
            base.InsertLine();
            OnLineSelected(new LineSelectedEventArgs(m_ginst.CurrentLine));
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "InsertLineV");
        }

        ///<summary>
        ///Overloaded to place the new duplicated line at a meaningful position
        ///and to select the appropriate line if one has ben added.
        ///</summary>
        public override void DuplicateCurrentLine()
        {
            // LineSelected reports the instance's current line once the base class has duplicated
            // it.
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "DuplicateLineV");
            base.DuplicateCurrentLine();
            OnLineSelected(new LineSelectedEventArgs(m_ginst.CurrentLine));
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "DuplicateLineV");
        }

        ///<summary>Overloaded version: force end of mods</summary>
        public override bool DeleteCurrentLine()
        {
            bool bDeleted;
            Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_GRIDMETHOD, "DeleteCurrentLineB");
            // The pending cell edit is committed before the line is removed. LineSelected is
            // raised only if the base class reports a deletion, and that result is passed back to
            // the caller.
            EndEditV(false);
            bDeleted = base.DeleteCurrentLine();
            if (bDeleted)
            {
                OnLineSelected(new LineSelectedEventArgs(m_ginst.CurrentLine));
            }
            Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_GRIDMETHOD, "DeleteCurrentLineB");
            return bDeleted;
        }
        #endregion

        #region Operation control
        /// <summary>
        /// Assigns whether the user is authorized to create a new record.
        /// One can turn this flag on and off dynamically.
        /// </summary>
        public virtual bool AllowNew
        {
            get
            {
                // The flag lives on the DataView behind the grid's CurrencyManager for this table.
                // The grid must be bound to this table, which the constructors do, for both casts
                // to hold.
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                return v.AllowNew;
            }
            set
            {
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                // Writes only on a real change to the DataView's flag.
                if (v.AllowNew != value)
                {
                    v.AllowNew = value;
                }
            }
        }

        /// <summary>
        /// Assigns whether the user is authorized to modify an existing record.
        /// One can turn this flag on and off dynamically.
        /// </summary>
        public virtual bool AllowEdit
        {
            get
            {
                // Read from the same DataView as AllowNew, so the same binding requirement
                // applies.
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                return v.AllowEdit;
            }
            set
            {
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                // Writes only on a real change.
                if (v.AllowEdit != value)
                {
                    v.AllowEdit = value;
                }
            }
        }

        /// <summary>
        /// Assigns whether the user is authorized to delete an existing record.
        /// One can turn this flag on and off dynamically.
        /// </summary>
        public virtual bool AllowDelete
        {
            get
            {
                // Read from the DataView behind the grid's binding manager, like AllowNew.
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                return v.AllowDelete;
            }
            set
            {
                CurrencyManager b = (CurrencyManager)m_dataGrid.BindingContext[this];
                DataView v = (DataView)b.List;
                // Writes only on a real change.
                if (v.AllowDelete != value)
                {
                    v.AllowDelete = value;
                }
            }
        }
        #endregion

        #region Private Attributes
        /// <summary>
        /// Handler added to the binding manager's CurrentChanged. It is kept so the
        /// AttachedDataGrid setter can remove it when the grid is replaced.
        /// </summary>
        private EventHandler m_eventHandler1;
        /// <summary>
        /// Handler added to the grid's CurrentCellChanged, kept for removal in the same way.
        /// </summary>
        private EventHandler m_eventHandler2;
        /// <summary>
        /// Group line index last accepted by ChangeCurrentLinev, set by Refresh or by attaching, or
        /// -1 for none. A grid row that maps to a different line counts as a row change.
        /// </summary>
        private int m_iCurLine;
        /// <summary>
        /// Defaults to showing user flag fields.
        /// </summary>
        protected bool m_bShowUserFlagFld = true;

        /// <summary>Row and column ChangeCurrentLinev puts the cursor back on.</summary>
        private int m_iPutBackRow, m_iPutBackCol;
        // Up and down button to move a grid lines up and down.
        protected Button m_butUp = null;
        protected Button m_butDown = null;
        // Call back that are called when the user hits a button.
        protected EventHandler m_evButUpClick = null;
        protected EventHandler m_evButDownClick = null;
        // This is the auto renumber field and its auto increment value, used along with the Up and Down buttons.
        // Everytime thoses buttons are used, renumber is performed automatically.
        protected Field m_fldAutoRenum = null;
        /// <summary>
        /// Default start value and step for auto renumbering.
        /// </summary>
        protected int m_iAutoInc = 10;
        #endregion
    }
}
