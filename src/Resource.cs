using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NewEC
{
	/// <summary>
	/// Something a player can buy and place. Name is the key ("Machine_Gun"), used by
	/// ImageDictionary; Content is the display name ("Machine Gun"), used by the piece tables.
	/// </summary>
	public class Resource : ClickableContentControl
	{
		#region Public Static Fields
		public static readonly DependencyProperty NumberProperty;

		/// <summary>
		/// The templates of every resource, built once. Unlimited ones are shared by both players,
		/// limited ones are copied for each player.
		/// </summary>
		public static readonly List<Resource> ECResources;
		#endregion //Public Static Fields

		#region Static Constructor
		static Resource()
		{
			NumberProperty
				= DependencyProperty.Register(
							"Number",
							typeof(int),
							typeof(Resource),
							null
				);

			ECResources = new List<Resource>()
			{
				new Resource { Name = "Rifle", Content = "Rifle", Cost = 10 },
				new Resource { Name = "Machine_Gun", Content = "Machine Gun", Cost = 30, IsLimited = true, Number = 2, HasDirection = true },
				new Resource { Name = "Mortar", Content = "Mortar", Cost = 20, IsLimited = true, Number = 2 },
				new Resource { Name = "Grenade", Content = "Grenade", Cost = 10 },
				new Resource { Name = "Missile", Content = "Missile", Cost = 30, IsLimited = true, Number = 2 },
				new Resource { Name = "Mustard_Gas", Content = "Mustard Gas", Cost = 40, IsLimited = true, Number = 1 },
				new Resource { Name = "Trench", Content = "Trench", Cost = 5 }
			};
		}
		#endregion //Static Constructor

		#region Constructors
		public Resource()
			: base()
		{
		}

		public Resource(Resource resource)
			: base()
		{
			Name = resource.Name;
			Content = resource.Content;
			Cost = resource.Cost;
			IsLimited = resource.IsLimited;
			Number = resource.Number;
			HasDirection = resource.HasDirection;
		}
		#endregion //Constructors

		#region Public Properties
		public int Cost { get; set; }
		public bool IsLimited { get; set; }
		public bool HasDirection { get; set; }
		public int Number
		{
			get { return (int)GetValue(NumberProperty); }
			set { SetValue(NumberProperty, value); }
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// The template of the resource with that Name, null for an unknown name.
		/// </summary>
		public static Resource GetResource(string name)
		{
			return ECResources.FirstOrDefault(x => x.Name == name);
		}
		#endregion //Public Static Methods
	}
}
