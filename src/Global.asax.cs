/*
 * Application class whose constructor only creates a component container. Every application and
 * session event handler is empty, so it adds no per-request, session or error behavior.
 */
namespace Toxic3
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;

	/// <summary>
	/// Global 的摘要描述。
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			// The designer setup runs once per application instance and gives components an empty
			// container.
			InitializeComponent();
		}	
		
		protected void Application_Start(Object sender, EventArgs e)
		{

		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{

		}
 
		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}
 
		protected void Application_EndRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
