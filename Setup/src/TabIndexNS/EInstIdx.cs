namespace TabIndexNS
{
	/// <summary>
	/// Tab order of the controls the installation details dialog generates at run time: the list view
	/// (or the tab control that holds the list views) comes first, ahead of the dialog's buttons.
	/// </summary>
	public enum EInstIdx { dlgListVw, dlgTab };
}
