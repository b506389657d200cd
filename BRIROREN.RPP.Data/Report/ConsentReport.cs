/*
 * Wraps the embedded ConsentReport.rpt layout as a typed Crystal Reports document, with a
 * companion component that builds new copies for a caching report source. ConsentReport resolves
 * its layout from constant resource names and exposes five sections and ten parameter fields by
 * index. Parameters 0 to 8 carry the same names as in the other report classes, and index 9 is
 * ReceivingAccount. CachedConsentReport answers the cache questions of ICachedReport with fixed
 * values and creates a ConsentReport each time CreateReport is called. All accessors depend on the
 * order of sections and parameters inside the .rpt.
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
	/// Summary description for ConsentReport.
	/// </summary>
	public class ConsentReport : ReportClass
	{
		public ConsentReport() : base()
		{
		}
		/// <summary>
		/// Constant name; assigning to it has no effect, so the loaded layout cannot be switched at
		/// run time.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return @"ConsentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Returns true whatever is assigned.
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
		/// Has to match the embedded resource's manifest name exactly, built from namespace, folder
		/// and file name; renaming or moving the .rpt requires updating it.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"BRIROREN.RPP.Data.Report.ConsentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Positional lookup: Section1 through Section5 map to indexes 0 through 4, so the layout
		/// needs at least five sections. The two attributes hide each accessor from the property
		/// grid and from serialized designer code.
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
		/// Each Parameter_ property casts the field at a fixed index; adding or reordering
		/// parameters in the .rpt shifts which field each name returns.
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
		/// The tenth slot, index 9, is ReceivingAccount here, where AutoDebitPaymentReport has
		/// MerchantID, so code that sets one by index cannot be reused for the other.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_ReceivingAccount
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[9]));
			}
		}
	}

	/// <summary>
	/// Summary description for CachedConsentReport.
	/// </summary>
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedConsentReport : Component, ICachedReport
	{
		public CachedConsentReport()
		{
		}

		/// <summary>
		/// Cacheable is fixed at true; the setter ignores its value.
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
		/// Returns false; setting it changes nothing.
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
		/// Takes the library's default timeout instead of a value specific to this report.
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
		/// A new ConsentReport is built per call, so nothing is shared between cached copies. The
		/// component's Site is handed on so a report made in a designer container sees the same
		/// services.
		/// </summary>
		public virtual ReportDocument CreateReport()
		{
			ConsentReport rpt = new ConsentReport();
			rpt.Site = this.Site;
			return rpt;
		}

		/// <summary>
		/// Ignores the request and returns null for every caller.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			string key = null;
			// The default cache Key is generated by the ReportSource object
			return key;
		}
	}
}
