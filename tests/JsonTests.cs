using System.IO;
using SimpleJSON;
using TortaZa;
using Xunit;

// J25: the ad server's launch answer through SimpleJSON and VARSSv2EntryData, and JSONArray's own rules.
public class JsonTests
{
    const string LaunchAnswer =
        "[ {\"sessionID\": \"s-42\", \"firstAdPlay\": 2, \"nxtAdPlay\": 3, \"id\": \"7\", \"videoURL\": \"http://127.0.0.1:8090/videos/7.mp4\", \"adType\": \"Standard360\", \"displayRate\": 5},\n" +
        "  {\"sessionID\": \"s-42\", \"firstAdPlay\": 2, \"nxtAdPlay\": 3, \"id\": \"12\", \"videoURL\": \"http://127.0.0.1:8090/videos/12.mp4\", \"adType\": \"Standard2D\", \"displayRate\": -1} ]";

    [Fact]
    public void LaunchAnswerBecomesEntries()
    {
        JSONNode json = JSON.Parse(LaunchAnswer);
        Assert.Equal(2, json.Count);
        VARSSv2EntryData ad = VARSSv2EntryData.CreateFromServerJSON(json[0]);
        VARSSv2EntryData flat = VARSSv2EntryData.CreateFromServerJSON(json[1]);
        Assert.Equal("7", ad.id);
        Assert.Equal("http://127.0.0.1:8090/videos/7.mp4", ad.videoURL);
        Assert.Equal(VARSSv2EntryData.VARSSADUnitType.Standard360, ad.adType);
        Assert.Equal(5, ad.displayRate);
        Assert.Equal(VARSSv2EntryData.VARSSADUnitType.Standard2D, flat.adType);
        Assert.Equal(-1, flat.displayRate);
    }

    [Fact]
    public void ArrayRules()
    {
        JSONNode arr = JSON.Parse("[1, \"two\", [3]]");
        JSONNode two = arr[1];

        // Reads out of range or by key give a lazy creator that reads empty and equals null.
        Assert.IsType<JSONLazyCreator>(arr[3]);
        Assert.IsType<JSONLazyCreator>(arr[-1]);
        Assert.IsType<JSONLazyCreator>(arr["two"]);
        Assert.True(arr[3] == null);
        Assert.Equal("", arr[3].Value);

        // Remove: out of range gives null, a node not in the list is handed back.
        Assert.Null(arr.Remove(5));
        Assert.Same(two, arr.Remove(1));
        Assert.Equal(2, arr.Count);
        Assert.Same(two, arr.Remove(two));
        Assert.Equal(2, arr.Count);

        // Writes out of range, by key and Add all append.
        arr[10] = two;
        arr["k"] = two;
        arr.Add("ignored", new JSONData("4", false));
        Assert.Equal(5, arr.Count);
        Assert.Same(two, arr[2]);
        arr[0] = two;
        Assert.Same(two, arr[0]);

        Assert.Equal("[ \"two\", [ 3 ], \"two\", \"two\", 4 ]", arr.ToString());
        Assert.Equal("[ \n  \"two\", \n  [ \n    3\n    ], \n  \"two\", \n  \"two\", \n  4\n  ]", arr.ToJSON(0));

        MemoryStream bytes = new MemoryStream();
        JSON.Parse("[[], [1]]").Serialize(new BinaryWriter(bytes));
        Assert.Equal(new byte[] { (byte)JSONBinaryTag.Array, 2, 0, 0, 0, (byte)JSONBinaryTag.Array, 0, 0, 0, 0, (byte)JSONBinaryTag.Array, 1, 0, 0, 0 },
            bytes.ToArray()[..15]);
    }
}
