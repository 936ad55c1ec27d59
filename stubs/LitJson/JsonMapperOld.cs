// Stand-in for the game's older LitJson JsonMapper name: the served LitJson package's JsonMapper under the name JsonMapperOld.
public class JsonMapperOld : LitJson.JsonMapper
{
}
