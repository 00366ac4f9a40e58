using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DicomObjects;
using ValdaRix.Applications.SelraBex;

namespace SelraBex.Tests
{
	/// <summary>
	/// Opens the sample disc's study in a SelraBexForm the way SelraBexForm_Load does once the copy
	/// check is behind it: the form's own Load runs with the study's CReadDicomDir already in place
	/// (read on the non-validating path, so the check block is skipped, not passed), then the
	/// steps Load takes after the check: GetImageListEx, LoadGSPS, the loader's run flag reset, LoadImages,
	/// ResetAllMouseButtons.
	/// The tests run from tests/disc, where tests/run.sh puts the runner beside the disc's dicomdir.
	/// </summary>
	static class Viewer
	{
		public const string Study1 = "2.25.4242.1", Study2 = "2.25.4242.2";

		public static SelraBexForm Open(string studyUid = Study1)
		{
			SelraBexForm form = new SelraBexForm();
			List<DicomDirExamInfo> exams = new List<DicomDirExamInfo>();
			CReadDicomDir dir = new CReadDicomDir(exams, false);
			form.ExamInfoList = exams;
			Set(form, "theDicomDir", dir);
			Set(form, "_startingDataDir", dir.StartingDirectory);
			Set(form, "_password", dir.Password);
			form.Show();
			Application.DoEvents();

			dir.GetImageListEx(studyUid, Screen(form).Images, form.GSPSTable);
			if (form.GSPSTable.Count > 0)
				Call(form, "LoadGSPS");
			Set(form, "_canRun", 0); // as Load does, so the background loader reads the rest
			Call(form, "LoadImages");
			Call(form, "ResetAllMouseButtons");
			Pump(form);
			return form;
		}

		public static DicomViewer Screen(SelraBexForm form)
		{
			return Get<DicomViewer>(form, "dicomViewer1");
		}

		/// <summary>Lets the form's messages and its background image loader run.</summary>
		public static void Pump(SelraBexForm form, int ms = 300)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static object Call(object target, string name, params object[] args)
		{
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
				if (m.Name == name && m.GetParameters().Length == args.Length)
					return m.Invoke(target, args);
			throw new MissingMethodException(target.GetType().Name, name);
		}

		public static T Get<T>(object target, string name)
		{
			return (T)Field(target, name).GetValue(target);
		}

		public static void Set(object target, string name, object value)
		{
			Field(target, name).SetValue(target, value);
		}

		static FieldInfo Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}

		/// <summary>Raises a control's or item's click the way the designer wires it.</summary>
		public static void Click(SelraBexForm form, string handler, object sender = null)
		{
			Call(form, handler, sender ?? form, EventArgs.Empty);
			Application.DoEvents();
		}
	}
}
