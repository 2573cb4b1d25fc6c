/*
 * Starts the Windows Forms app, passing the command-line arguments to the Form1 it runs.
 */
using System;
using System.Windows.Forms;

namespace TqData3DVis
{
	static class Program
	{
		[STAThread]
		static void Main( string[] args )
		{
			Application.EnableVisualStyles();
			// Must be called before any window is created.
			Application.SetCompatibleTextRenderingDefault( false );
			Application.Run( new Form1( args ) );
		}
	}
}
