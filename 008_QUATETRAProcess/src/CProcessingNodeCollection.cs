/*
 * Holds the ordered list of processing nodes together with run-wide settings: the starting and
 * ending action set names and a flag for processing as start-up data. Wrappers that cast the base
 * collection's items add, find and index the entries as CProcessingNode. The list persists as a
 * ProcessingList XML element whose attributes hold the settings and whose child elements are the
 * nodes. DataDirectoryActions chooses what ProcessDestination does with a destination that is not
 * empty.
 */
using System.Xml;

using QUATETRA.FileIO;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Filters;
using QUATETRA.ActionSets;
using QUATETRA.Engine;

namespace QUATETRA.Process
{
	public enum DataDirectoryActions
	{
		Delete,
		Overwrite,
		Prompt
	};

	public class CProcessingNodeCollection : CObjectCollection
	{
		string m_strStartingActionSet;
		public string StartingActionSet
		{
			get { return m_strStartingActionSet; }
			set { m_strStartingActionSet = value; }
		}

		string m_strEndingActionSet;
		public string EndingActionSet
		{
			get { return m_strEndingActionSet; }
			set { m_strEndingActionSet = value; }
		}

		bool m_bProcessAsStartUpData;
		public bool ProcessAsStartUpData
		{
			get { return m_bProcessAsStartUpData; }
			set { m_bProcessAsStartUpData = value; }
		}

		///////////////////////////////////////////////////////////////////////////
		//Constructors and assignment operators
		///////////////////////////////////////////////////////////////////////////
		public CProcessingNodeCollection()
		{
			StartingActionSet = "None";
			EndingActionSet = "None";
            XmlName = "ProcessingList";
		}

		/// <summary>
		/// Each node is copied through its copy constructor, so the new collection shares no node
		/// objects with the source.
		/// </summary>
		public CProcessingNodeCollection(CProcessingNodeCollection processingNodeCollection)
		{
			StartingActionSet = processingNodeCollection.StartingActionSet;
			EndingActionSet = processingNodeCollection.EndingActionSet;
			for (int i = 0; i < processingNodeCollection.Count; i ++)
			{
				Add(new CProcessingNode(processingNodeCollection[i]));
			}
            XmlName = "ProcessingList";
		}

		private void Add(CObject obj)
		{
		}

		public void Add(CProcessingNode processingNode)
		{
			base.Add((CObject)processingNode);
		}

		/// <summary>
		/// Both action set names are reset to "None" after the base clear removes the nodes.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			StartingActionSet = "None";
			EndingActionSet = "None";
		}

		/// <summary>
		/// Returns null when base.Find returns null, because casting null to CProcessingNode
		/// succeeds.
		/// </summary>
		public new CProcessingNode Find(string strName)
		{
			CProcessingNode processingNode = (CProcessingNode)base.Find(strName);
			return processingNode;
		}

		public new CProcessingNode this[int index]
		{
			get { return (CProcessingNode)base[index]; }
		}

		/// <summary>
		/// True when at least one node is collapsed. An empty collection gives false here and in
		/// IsCollapsable.
		/// </summary>
		public bool IsExpandable
		{
			get
			{
				for (int i = 0; i < Count; i ++)
				{
					if (!this[i].Expanded)
						return true;
				}
				return false;
			}
		}

		public bool IsCollapsable
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Expanded)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Writing stops at the first node whose Write fails and returns false, so later nodes are
		/// not written.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			AddAttribute(doc, node, "StartingActionSet", StartingActionSet);
			AddAttribute(doc, node, "EndingActionSet", EndingActionSet);
			AddAttribute(doc, node, "ProcessAsStartUpData", ProcessAsStartUpData);
			for (int i=0; i<Count; i++)
				if (!this[i].Write(doc, node))
					return false;
			return true;
		}

		protected override bool ReadData(XmlNode node)
		{
			StartingActionSet = GetAttribute(node, "StartingActionSet", "None");
			EndingActionSet = GetAttribute(node, "EndingActionSet", "None");
			// The current value is passed as the default, so a missing attribute leaves the flag
			// unchanged.
			ProcessAsStartUpData = GetAttribute(node, "ProcessAsStartUpData", ProcessAsStartUpData);

			// Every child element is tried as a node. A node whose Read fails, for example because
			// Source is missing, is skipped, and ReadData still returns true.
			for ( int i=0; i<node.ChildNodes.Count; i++)
			{
				CProcessingNode processingNode = new CProcessingNode();
				if (processingNode.Read(node.ChildNodes[i]))
					Add(processingNode);
			}
			return true;
		}
	}
}
