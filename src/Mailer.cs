using UnityEngine;

/// <summary>
/// Opens the mail app for the "report" buttons. The code names no address, so the mail has only
/// a subject and the player fills in the recipient.
/// </summary>
public static class Mailer
{
	public static void OpenMailer()
	{
		string subject;
		if (Application.systemLanguage.ToString() == "Japanese") {
			subject = "不具合・ご意見のご報告";
		} else {
			subject = "Bug report / Feedback";
		}
		Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(subject));
	}
}
