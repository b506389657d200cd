/*
 * Wraps the embedded AutoDebitPaymentReport.rpt layout as a typed Crystal Reports document and
 * pairs it with a component that creates fresh copies for a caching report source.
 * AutoDebitPaymentReport finds its layout through fixed resource names and exposes five sections
 * and ten parameter fields by position, so callers can set values such as the company name or
 * merchant ID without looking fields up by string. CachedAutoDebitPaymentReport implements
 * ICachedReport. A report source asks it whether to cache, for how long, and under which key, and
 * calls CreateReport whenever it needs a new instance. Every accessor relies on the section and
 * parameter order stored in the .rpt, so reordering them in the layout makes these properties
 * return different objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using CrystalDecisions;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace BRIROREN.RPP.Data.Report
{
	/// <summary>
	/// Summary description for AutoDebitPaymentReport.
	/// </summary>
	public class AutoDebitPaymentReport : ReportClass
	{
		public AutoDebitPaymentReport() : base()
		{
		}
		/// <summary>
		/// The getter returns a constant and the setter discards what it is given, so this report
		/// can only load this one layout.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return @"AutoDebitPaymentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Fixed at true; assignments are ignored.
		/// </summary>
		public override bool NewGenerator
		{
			get
			{
				return true;
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Must equal the manifest name of the embedded .rpt, which is the project namespace and
		/// folder path joined to the file name. If the file is moved or renamed, this string has to
		/// change with it.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"BRIROREN.RPP.Data.Report.AutoDebitPaymentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Sections are read by position, Section1 at index 0 up to Section5 at index 4, so the
		/// layout must define at least five sections. Browsable(false) and Hidden keep these out of
		/// the property grid and out of designer-generated code.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get
			{
				return ((Section)(ReportDefinition.Sections[0]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			get
			{
				return ((Section)(ReportDefinition.Sections[1]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			get
			{
				return ((Section)(ReportDefinition.Sections[2]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			get
			{
				return ((Section)(ReportDefinition.Sections[3]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get
			{
				return ((Section)(ReportDefinition.Sections[4]));
			}
		}
		
		/// <summary>
		/// Parameters are read by index from DataDefinition.ParameterFields, so this order
		/// (CompanyName at 0 up to MerchantID at 9) has to match the order saved in the .rpt.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_CompanyName
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[0]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_ApplicantEmail
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[1]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_TotalInWords
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[2]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_LogoFilename
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[3]));
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_ValueDate
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[4]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_CustomFooter
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[5]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_Filename
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[6]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_TotalTransaction
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[7]));
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_TotalPaymentAmount
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[8]));
			}
		}
		
		/// <summary>
		/// Indexes 0 to 8 carry the same names in all three report classes; only this last slot
		/// differs, holding ReceivingAccount in ConsentReport and nothing in RPPPaymentReport.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_MerchantID
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[9]));
			}
		}
	}

	/// <summary>
	/// Summary description for CachedAutoDebitPaymentReport.
	/// </summary>
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedAutoDebitPaymentReport : Component, ICachedReport
	{
		public CachedAutoDebitPaymentReport()
		{
		}

		/// <summary>
		/// The getter is fixed at true, so a report source may keep instances built by
		/// CreateReport; values assigned are dropped.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{}
		}

		/// <summary>
		/// Fixed at false, and the empty setter means callers cannot turn it on.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{}
		}

		/// <summary>
		/// Uses the library's shared default timeout rather than a value tuned for this report.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{}
		}

		/// <summary>
		/// Returns a new report on each call, so cached copies never share one instance. Copying
		/// this component's Site lets a report created inside a designer container use the same
		/// container services.
		/// </summary>
		public virtual ReportDocument CreateReport()
		{
			AutoDebitPaymentReport rpt = new AutoDebitPaymentReport();
			rpt.Site = this.Site;
			return rpt;
		}

		/// <summary>
		/// The request is not read, so the result is null for every request, whatever its
		/// parameters.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			string key = null;
			// The default cache Key is generated by the ReportSource object
			return key;
		}
	}
}
