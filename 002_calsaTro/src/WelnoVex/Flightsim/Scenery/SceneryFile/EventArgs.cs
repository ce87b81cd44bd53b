/*
 * Carries event arguments for the scenery package: progress reporting, object change notification,
 * log messages and errors. Each class is a plain property bag with no validation.
 */
using System;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryFile {
	/// <summary>
	/// The Argument for the event triggered in the ProgressBar.
	/// Allows the package to report progress to the user
	/// </summary>
	public class ProgressEventArgs : EventArgs {
		private int minimum;
		private int maximum;
		/// <summary>
		/// The setter does not clamp Value between Minimum and Maximum, so consumers must cope with
		/// values out of range.
		/// </summary>
		private int currentValue;
		private string status;
		private string title;

		public int Minimum {
			get {return minimum;}
			set {minimum=value;}
		}
		public int Maximum {
			get {return maximum;}
			set {maximum=value;}
		}
		public int Value { 
			get {return currentValue;}
			set {currentValue=value;}
		}
		public string Status { 
			get {return status;}
			set {status=value;}
		}
		public string Title {
			get {return title;}
			set {title=value;}
		}
	}

	public class SceneryObjectChangedEventArgs : EventArgs {
		private ObjectChangedType changeType;

		public ObjectChangedType ChangeType {
			get {return changeType;}
			set {changeType=value;}
		}
	}
	public class LogEventArgs : EventArgs {
		/// <summary>
		/// Level is a bare integer with no range defined here.
		/// </summary>
		private int level;
		private string message;

		public int Level {
			get {return level;}
			set {level=value;}
		}
		public string Message {
			get {return message;}
			set {message=value;}
		}

	}

	public class SceneryObjectErrorArgs : EventArgs {
		private string message;
		public string Message {
			get {return message;}
			set {message=value;}
		}
		/// <summary>
		/// Ex starts as a fresh empty Exception, so a handler reading it gets a non-null value
		/// unless the sender assigns null.
		/// </summary>
		private Exception ex=new Exception();
		public Exception Ex {
			get {return ex;}
			set {ex=value;}
		}
	}


}
