/*
 * Plain data holders for VK photo-upload answers, each filled from a JsonObject JSON by its
 * ReadFromJson. They cover the upload server address, the upload result sent on to
 * photos.saveWallPhoto, and the saved photos whose id becomes a wall attachment.
 */
using JsonObject;

public class VKUploadServer
{
	public string upload_url;

	public int aid;

	public int mid;

	public void ReadFromJson(JSON jsonObject)
	{
		upload_url = jsonObject.ToString("upload_url");
		aid = jsonObject.ToInt("aid");
		mid = jsonObject.ToInt("mid");
	}
}

public class VKUploadServerRoot
{
	public VKUploadServer response;

	public void ReadFromJson(JSON jsonObject)
	{
		response = new VKUploadServer();
		// The server data sits under the top-level "response" key.
		response.ReadFromJson(jsonObject.ToJSON("response"));
	}
}

public class UploadResult
{
	public int server;

	public string photo;

	public string hash;

	public void ReadFromJson(JSON jsonObject)
	{
		JSON jSON = jsonObject.ToJSON("response");
		// server, photo and hash are read from the object passed in, not from its "response"
		// child.
		server = jsonObject.ToInt("server");
		photo = jsonObject.ToString("photo");
		hash = jsonObject.ToString("hash");
	}
}

public class VKPhotoRoot
{
	public VKPhoto[] response;

	public void ReadFromJson(JSON jsonOject)
	{
		JSON[] array = jsonOject.ToArray<JSON>("response");
		// The array length sets the result length, so an empty "response" array gives an empty
		// result.
		response = new VKPhoto[array.Length];
		for (int i = 0; i < response.Length; i++)
		{
			response[i] = new VKPhoto();
			response[i].ReadFromJson(array[i]);
		}
	}
}

public class VKPhoto
{
	public int pid;

	public string id;

	public int aid;

	public int owner_id;

	public string src;

	public string src_big;

	public string src_small;

	public int width;

	public int height;

	public string text;

	public int created;

	public void ReadFromJson(JSON jsonObject)
	{
		pid = jsonObject.ToInt("pid");
		// id is kept as a string; OnUploadFinished passes it on as the attachment text.
		id = jsonObject.ToString("id");
		aid = jsonObject.ToInt("aid");
		owner_id = jsonObject.ToInt("owner_id");
		src = jsonObject.ToString("src");
		src_big = jsonObject.ToString("src_big");
		src_small = jsonObject.ToString("src_small");
		width = jsonObject.ToInt("width");
		height = jsonObject.ToInt("height");
		text = jsonObject.ToString("text");
		created = jsonObject.ToInt("created");
	}
}
