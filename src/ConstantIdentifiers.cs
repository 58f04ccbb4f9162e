public static class ConstantIdentifiers
{
  // PlayerPrefs keys of the player's choices.
  public const string Selected_Enviroment = "SelectedEnviroment";
  public const string Selected_Vehicle = "SelectedVehicle";
}
