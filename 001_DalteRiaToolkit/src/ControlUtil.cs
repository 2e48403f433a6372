/*
 * Base of the helpers that bind a control to the runtime (FldControlUtil, GrpControlUtil,
 * CrdGrpControlUtil, AtmControlUtil, DataSourceGInst): the application the control works on (the
 * designer's one in design mode), the component-change notification, and the re-initialisation of
 * the bound control when the program starts or ends.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DalteRia.Toolkit
{
	public class ControlUtil : IDisposable
	{
		/// <summary>Implemented by every control bound to the runtime.</summary>
		public interface IRepControl
		{
			/// <summary>Reads the bound object again (the program started).</summary>
			void DalteRiaReInit();
			/// <summary>Drops the bound object (the program ended).</summary>
			void DalteRiaReset();
		}

		object m_parent;
		bool m_bResDispenserOnly;
		Application m_app;

		public ControlUtil(object parent, bool bResDispenserOnly, bool bNoRefCount)
		{
			m_parent = parent;
			m_bResDispenserOnly = bResDispenserOnly;
			m_app = DalteRia.Application.GetApplication();
			if (!bNoRefCount && m_app != null && parent is IRepControl)
			{
				m_app.ProgInit += OnProgInit;
				m_app.ProgEnd += OnProgEnd;
			}
		}

		public ControlUtil(object parent, bool bResDispenserOnly) : this(parent, bResDispenserOnly, false)
		{
		}

		/// <summary>The bound control.</summary>
		public object Parent { get { return m_parent; } }

		ISite Site { get { IComponent comp = m_parent as IComponent; return comp == null ? null : comp.Site; } }

		public bool IsDesignMode { get { ISite site = Site; return site != null && site.DesignMode; } }

		/// <summary>The application: the designer's in design mode, else the one started.</summary>
		public Application Application
		{
			get { return IsDesignMode ? DalteRia.Application.GetApplicationForDesign(Site) : DalteRia.Application.GetApplication(); }
		}

		/// <summary>Tells the designer that the bound control changed.</summary>
		public void TriggerComponentChange()
		{
			ISite site = Site;
			IComponentChangeService svc = site == null ? null : site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (svc != null)
			{
				svc.OnComponentChanging(m_parent, null);
				svc.OnComponentChanged(m_parent, null, null, null);
			}
		}

		void OnProgInit(object sender, ApplicationEventArgs e) { ((IRepControl)m_parent).DalteRiaReInit(); }

		void OnProgEnd(object sender, ApplicationEventArgs e) { ((IRepControl)m_parent).DalteRiaReset(); }

		public virtual void Dispose()
		{
			if (m_app != null)
			{
				m_app.ProgInit -= OnProgInit;
				m_app.ProgEnd -= OnProgEnd;
				m_app = null;
			}
		}
	}
}
