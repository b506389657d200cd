/*
 * Wraps the embedded RPPPaymentReport.rpt layout as a typed Crystal Reports document, together
 * with a component that supplies new instances to a caching report source. RPPPaymentReport
 * resolves its layout from constant resource names and exposes five sections and nine parameter
 * fields by index. The nine names match indexes 0 to 8 of the other two report classes, and no
 * tenth accessor is defined. CachedRPPPaymentReport returns fixed cache settings through
 * ICachedReport and creates one report per CreateReport call. Every accessor assumes the section
 * and parameter order saved in the .rpt.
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
	/// Summary description for RPPPaymentReport.
	/// </summary>
	public class RPPPaymentReport : ReportClass
	{
		public RPPPaymentReport() : base()
		{
		}
		/// <summary>
		/// Returns one constant; writes are thrown away, so this class is tied to a single layout.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return @"RPPPaymentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Hard-wired to true; assignments have no effect.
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
		/// Has to be the exact manifest name of the embedded file, formed from namespace, folder
		/// and file name, and must follow any rename or move.
		/// </summary>
		public override string FullResourceName
		{
			get
			{
				return @"BRIROREN.RPP.Data.Report.RPPPaymentReport.rpt";
			}
			set
			{
				// do nothing
			}
		}
		/// <summary>
		/// Section1 to Section5 read indexes 0 to 4 of the report definition, so at least five
		/// sections must exist. The attributes keep these properties out of the property grid and
		/// out of designer serialization.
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
		/// Each parameter property returns the field at a fixed position; the nine here
		/// (CompanyName at 0 through TotalPaymentAmount at 8) must keep the order saved in the
		/// .rpt.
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
		
		/// <summary>
		/// Index 8 is the last accessor here; this class has no property for a tenth parameter.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CrystalDecisions.Shared.IParameterField Parameter_TotalPaymentAmount
		{
			get
			{
				return ((CrystalDecisions.Shared.IParameterField)(DataDefinition.ParameterFields[8]));
			}
		}
	}

	/// <summary>
	/// Summary description for CachedRPPPaymentReport.
	/// </summary>
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedRPPPaymentReport : Component, ICachedReport
	{
		public CachedRPPPaymentReport()
		{
		}

		/// <summary>
		/// Fixed at true so instances may be cached; assignments are dropped.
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
		/// Returns false, and the empty setter leaves it that way.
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
		/// Uses the library's default timeout instead of a report-specific one.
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
		/// Every call builds a separate report, so cached copies do not share one instance. The
		/// component's Site is passed to the report so that one built in a designer container can
		/// reach the same services.
		/// </summary>
		public virtual ReportDocument CreateReport()
		{
			RPPPaymentReport rpt = new RPPPaymentReport();
			rpt.Site = this.Site;
			return rpt;
		}

		/// <summary>
		/// The request argument is never read, so null comes back for any request.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			string key = null;
			// The default cache Key is generated by the ReportSource object
			return key;
		}
	}
}
