namespace DALDELIO.Text {
/// <summary>
/// The following classes are made available:
/// <ul>
/// <li><see cref="DALDELIO.Text.AsciiUtil"/></li>
/// <li><see cref="DALDELIO.Text.CommonRegex"/></li>
/// <li><see cref="DALDELIO.Text.LineCompare"/></li>
/// </ul>
/// </summary>
  class NamespaceDoc {}
}
