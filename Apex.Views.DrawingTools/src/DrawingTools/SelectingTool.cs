/*
 * Highlights a selection by adding a fixed set of geometry objects to an entity's geometry
 * collection and removing them again. The list is copied when the tool is created. Because of
 * that, Show and Hide always walk the same items, in the same order, whatever the caller later
 * does with its own list.
 */
using System;
using System.Collections;
using TelleZo;

namespace Apex.Views.DrawingTools
{
	/// <summary>
	/// Класс, описывающий инструмент выделения геометрии.
	/// </summary>
	public class SelectingTool : IDisposable
	{
		#region Поля
		 
		/// <summary>
		/// Список геометрических объектов
		/// </summary>
		protected IList m_geometryList;
		/// <summary>
		/// Сущность, которой принадлежит геометрия.
		/// </summary>
		protected Entity m_entity;
		/// <summary>
		/// видимость геометрии
		/// </summary>
		protected bool m_visible;

		#endregion

		#region Конструкторы, деструкторы, и т.п.

		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="entity">Сущность, которой пржиндлежит геометрия.</param>
		/// <param name="geometryList">Геометрия</param>
		public SelectingTool(Entity entity, IList geometryList)
		{
			// Copying into a new ArrayList keeps the tool independent of the caller's list. A null
			// list throws here, when the tool is constructed.
			m_geometryList = new ArrayList(geometryList);
			m_entity = entity;
		}

		/// <summary>
		/// деструктор класса
		/// </summary>
		~SelectingTool()
		{
			Dispose(false);
		}

		/// <summary>
		/// метод очистки ресурсов связанных с объектом
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// метод очистки ресурсов связанных с объектом
		/// </summary>
		/// <param name="disposing">True - если надо очистить все ресурсы, иначе False</param>
		protected void Dispose(bool disposing)
		{
		}

		#endregion

		#region Методы

		/// <summary>
		/// Показать инструмент
		/// </summary>
		public void Show()
		{
			// Shown already: the items are in the entity once.
			if (m_visible)
			{
				return;
			}
			// Every item must implement IGeometry, or the foreach cast throws partway through and
			// leaves the earlier items already added.
			foreach (IGeometry geometry in m_geometryList)
			{
				m_entity.Geometry.Add(geometry);
			}
			m_visible = true;
		}

		/// <summary>
		/// Скрыть инструмент
		/// </summary>
		public void Hide()
		{
			// This walks the same copied list as Show, so it asks the entity to remove exactly the
			// items Show added.
			foreach (IGeometry geometry in m_geometryList)
			{
				m_entity.Geometry.Remove(geometry);
			}
			m_visible = false;
		}
		#endregion

		#region Свойства

		/// <summary>
		/// Видимость инструмента
		/// </summary>
		public bool Visible
		{
			// Returns m_visible, set by Show and cleared by Hide; it is protected so derived classes
			// can set it too.
			get { return m_visible; }
		}

		#endregion
	}
}
