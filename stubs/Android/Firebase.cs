// Stand-in for the Firebase bindings (Firebase.Iid, Firebase.Messaging) and Plugin.SecureStorage: token, topics,
// pushes handed to the app's [Service] for their action, and values kept for the device's life.
using AndroidHost;

namespace Firebase.Iid
{
	public class FirebaseInstanceId
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
		public string Token { get; private set; }

		public void DeleteInstanceId()
		{
			Token = System.Guid.NewGuid().ToString("N");
			Device.Service<FirebaseInstanceIdService>("com.google.firebase.INSTANCE_ID_EVENT")?.OnTokenRefresh();
		}
	}

	public class FirebaseInstanceIdService : Android.Content.Context
	{
		public virtual void OnTokenRefresh() { }
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessaging
	{
		public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

		public void SubscribeToTopic(string topic)
		{
			lock (Device.Topics) Device.Topics.Add(topic);
			Device.Show("subscribed to topic " + topic);
		}
	}

	public class FirebaseMessagingService : Android.Content.Context
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }
	}

	public class RemoteMessage
	{
		internal RemoteMessage(string title, string body) { Title = title; Body = body; }
		public string Title { get; }
		public string Body { get; }
		/// <summary>
		/// This returns the message itself and never null, unlike Firebase, which returns null for
		/// a message without a notification payload.
		/// </summary>
		public RemoteMessage GetNotification() => this;
	}
}

namespace Plugin.SecureStorage
{
	public static class CrossSecureStorage
	{
		public static SecureStorage Current { get; } = new SecureStorage();
	}

	public class SecureStorage
	{
		public string GetValue(string key, string defaultValue = null)
		{
			lock (Device.Storage) return Device.Storage.TryGetValue(key, out var value) ? value : defaultValue;
		}

		public bool SetValue(string key, string value)
		{
			lock (Device.Storage) Device.Storage[key] = value;
			return true;
		}
	}
}
