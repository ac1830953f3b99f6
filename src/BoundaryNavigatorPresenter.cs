/*
 * Connects the boundary navigator view to the project data: FillBoundaries gets the data
 * container, builds a BoundaryDataAdapter and fills the dataset, and every later call relies on
 * that adapter and dataset. The presenter tells the view which tables, actions and field edits
 * call for a refill. It also turns the adapter's time extent, or a one-shot custom extent, into a
 * scheduler start date and scale. Moves made in the view are passed on to the adapter to be
 * written back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DevExpress.XtraBars;
using CABDevExpress.SmartPartInfos;

using Microsoft.Practices.CompositeUI.SmartParts;

using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.DataModule.Interface.EventArgs;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    public class BoundaryNavigatorPresenter : Presenter<IBoundaryNavigatorView>
    {
        private IDataTableContainer _dataContainer;

        private BoundaryDataAdapter _boundaryAdapter;

        private BoundariesDataSet _boundariesSet;

        private bool useCustomExtent = false;
        private DateTime customStartDate;
        private DateTime customEndDate;

        /// <summary>
        /// True once FillBoundaries has run, since only that sets the container.
        /// </summary>
        public bool ViewReady
        {
            get { return _dataContainer != null; }
        }

        /// <summary>
        /// The custom range is used by the next GetSchedulerStart call only; that call clears the
        /// flag.
        /// </summary>
        public void SetCustomExtent(DateTime dtFrom, DateTime dtTo)
        {
            useCustomExtent = true;
            customStartDate = dtFrom;
            customEndDate = dtTo;
        }

        public bool IsConcernedTable(string table)
        {
            // These are exactly the four tables BoundaryDataAdapter reads.
            return table == "msm_BBoundary" || table == "msm_WQBoundaryProperties" || table == "msm_RRProject" || table == "msm_HDProject";
        }

        public bool IsBigAction(DbAction dba)
        {
            // These actions can add, remove or replace rows, unlike SetValue, which
            // IsConcernedFieldUpdating checks field by field.
            return dba == DbAction.Update || dba == DbAction.Insert || dba == DbAction.Synchronize|| dba == DbAction.Delete || dba == DbAction.Clear;
        }

        public bool IsConcernedFieldUpdating(string tab, CommandResultInfo crInfo)
        {
            var field = crInfo.Field;

            var action = crInfo.Action;

            bool b = false;

            // Only single-value edits are checked, and only after FillBoundaries has created the
            // adapter; otherwise the result is false.
            if(this._boundaryAdapter != null && action == DbAction.SetValue)
            {
                if (tab == "msm_BBoundary" && _boundaryAdapter.ConcernedBoundariesFields.Contains(field)) b = true;

                if (tab == "msm_WQBoundaryProperties" && _boundaryAdapter.ConcernedWqpFields.Contains(field)) b = true;

                if (tab == "msm_RRProject" && _boundaryAdapter.ConcernedRRProjectFields.Contains(field)) b = true;

                if (tab == "msm_HDProject" && _boundaryAdapter.ConcernedHDProjectFields.Contains(field)) b = true;
            }

            return b;
        }

        public void UpdateMovedNodes(int nParent, IList<int> mNodes)
        {
            // Requires FillBoundaries first; the adapter records the move in the tree and
            // AcceptChange then writes it to the data.
            this._boundaryAdapter.UpdateMovedNodes(this._boundariesSet, nParent, mNodes);

            this._boundaryAdapter.AcceptChange();
        }
        /// <summary>Gets the start dateTime of scheduler</summary>
        /// <param name="lowerScaleLength">the length of lower timescale: Hour = 1, Day = 24, Week = 168, Month = 720, Quater = 2160, Year = 8760</param>
        /// <param name="startScale">an integer value show the start scale of scheduler,1 is month, 2 is Week, 3 is day, 4 is Half day, 5 is hour, 6 is 15-minute, 7 is 5-minute</param>
        /// <returns> the start datetime for scheduler </returns>
        public DateTime GetSchedulerStart(int lowerScaleLength, out int startScale)
        {
            double totalDays;

            DateTime startPos;

            var span = this._boundaryAdapter.DtTo - this._boundaryAdapter.DtFrom;

            totalDays = span.TotalDays;

            startPos = this._boundaryAdapter.DtFrom;

            // A pending custom extent replaces both the start and the span, then is used up.
            if (useCustomExtent)
            {
                useCustomExtent = false;

                startPos = customStartDate;

                totalDays = (customEndDate - customStartDate).TotalDays;
            }

            // Compares the span with multiples of lowerScaleLength; e.g. with 24 a 200-day span
            // is under 30 * 24 = 720 days but over 7 * 24 = 168, so the scale is 2.
            startScale = totalDays > 30 * lowerScaleLength ? 1 : totalDays > 7 * lowerScaleLength ? 2 : totalDays > lowerScaleLength ? 3 : totalDays > lowerScaleLength * 6.0 / 24 ? 4 : totalDays > lowerScaleLength * 1.0 / 24 ? 5 : totalDays > lowerScaleLength * 15.0 / 1440 ? 6 : 7;

            // A span that is not positive, e.g. when no task had a real interval so DtTo is still
            // before DtFrom, starts at the current time, and startScale is then 7.
            return totalDays > 0 ? startPos : DateTime.Now;
        }
        /// <summary>Fills boundaries's datatable related to the arguement </summary>
        public void FillBoundaries(BoundariesDataSet boundaries)
        {
            // A new adapter is built on each call, so a refill drops any state recorded by earlier
            // moves.
            _dataContainer = WorkItem.Services.Get<IDataTableContainer>();
            
            _boundaryAdapter = new BoundaryDataAdapter(_dataContainer);

            this._boundaryAdapter.Fill(boundaries);

            // Kept so that UpdateMovedNodes edits the same tables the view shows.
            this._boundariesSet = boundaries;
        }

      /// <summary>SmartPart state call this method</summary>
      /// <param name="smartPartInfoType">the default type of smartInfo </param>
      internal ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // If the requested type is not a DockManagerSmartPartInfo, the cast gives null and
            // null is returned unchanged.
            DockManagerSmartPartInfo info = Activator.CreateInstance(smartPartInfoType) as DockManagerSmartPartInfo;

            if (info != null)
            {
                info.Title = Resources.BoundaryNavigatorDlgCap;
                info.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
                info.FloatSize = new Size(955, 350);
                info.FloatLocation = new Point(100, 100);
            }

            return info;
        }
    }
}
