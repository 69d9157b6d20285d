// Stand-in for the delegate of the SRDebugger debug panel package, whose options panel SROptions fills.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
