namespace DRAVEVIO.Robotics.Paint
{
  /// <summary>
  /// Event handler that hands on the sender and one value, e.g. the manager and its new language.
  /// </summary>
  public delegate void Handler<TSender, TArgs>(TSender sender, TArgs args);
}
