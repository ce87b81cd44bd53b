using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace WelnoVex.Flightsim.Common
{
	/// <summary>
	/// Runs the BGL compiler on an XML file and returns its output
	/// </summary>
	
	public class BglCompiler
	{
		/// <summary>
		/// The caller gets text only: a banner, the compiler's standard output, a blank line, then
		/// its standard error. The exit code plays no part in the result.
		/// </summary>
		public string Compile(String compilerPath, String xmlfilename)
		{
			String path = compilerPath;

			ProcessStartInfo startinfo = new ProcessStartInfo(path);
			// Quoting keeps a file name with spaces as a single argument.
			startinfo.Arguments = '"' + xmlfilename + '"'; 
				
			// Redirecting the streams below requires UseShellExecute to be off.
			startinfo.UseShellExecute = false;
			startinfo.CreateNoWindow = true;
			startinfo.RedirectStandardOutput = true;
			startinfo.RedirectStandardError = true;

			System.Diagnostics.Process p = new System.Diagnostics.Process();
		
			p.StartInfo = startinfo;
			p.Start();
		
			//get the output
			StreamReader output		= p.StandardOutput;
			StreamReader outerror	= p.StandardError;
			Task<string> errors		= outerror.ReadToEndAsync();	// read alongside the output, so that neither pipe fills
			String outstr			= "WelnoVex Scenery Design Engine Compiling\r\n";
			outstr += "Using FSX BglComp....\r\n\r\n";
			outstr += output.ReadToEnd() + "\r\n\r\n" + errors.Result;
			outstr += "\r\n";

			output.Close();
			outerror.Close();
			p.Close();
			return outstr;
		}


	}
}
