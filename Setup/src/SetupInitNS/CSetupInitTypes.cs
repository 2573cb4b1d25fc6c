namespace SetupInitNS
{
  // Where a custom upgrade folder is read from
  public enum CustomUpgradeFolderType {IniFile, RegistryVal, EnvironmentVar};

  // Type of a registry value
  public enum RegistryValType {String, DWORD};

  // Restricts which setup types the user may choose
  public enum SpecialOnlyMode {None, TypicalOnly, CustomOnly, TypicalNoSelect};
}
