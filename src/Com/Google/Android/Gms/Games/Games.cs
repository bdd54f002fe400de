namespace Com.Google.Android.Gms.Games
{
}
