namespace UIFrameworkServices;

/// <summary>
/// Receives one queued display request from ClicUi.FireDisplayClicUi.
/// </summary>
public delegate void ClicUiDisplayEventHandler(object sender, ClicUiEventArgs e);
