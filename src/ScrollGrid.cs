/*
 * Pages a fixed list of grid items four at a time using left and right arrow buttons. Each click
 * changes the slide index and calls UpdateGrid, which hides every item and then shows only that
 * slide's range. Update shifts the layout root sideways from the slide index each frame, but only
 * when there are more than four items.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollGrid : MonoBehaviour {

	[SerializeField]
	private GridLayoutGroup				root;
	[SerializeField]
 	private Button 						leftArrow;
	[SerializeField]
	private Button 						rightArrow;
	[SerializeField]
	private float 						startPositionX;
	[SerializeField]
	private List<GameObject>			gridItems;

	private const int 					MaxGridItems = 4;
	private int							currentSlide;

	private void Awake()
	{
		leftArrow.onClick.AddListener(OnLeftArrowClick);
		rightArrow.onClick.AddListener(OnRightArrowClick);

		UpdateGrid();
		
		leftArrow.gameObject.SetActive(false);
		rightArrow.gameObject.SetActive(gridItems.Count > MaxGridItems);
	}

	private void Update()
	{
		if(gridItems.Count > MaxGridItems)
		{
			// Each slide moves the root by four steps of a third of a cell plus half the spacing.
			// For example, a cell width of 300 and spacing of 20 gives 4 × 110 = 440 units per
			// slide.
			root.transform.localPosition = new Vector3(startPositionX - (root.cellSize.x/3f + root.spacing.x/2f) * currentSlide * MaxGridItems, root.transform.localPosition.y, root.transform.localPosition.z);
		}
	}

	private void OnLeftArrowClick()
	{
		currentSlide--;

		if(currentSlide == 0)
			leftArrow.gameObject.SetActive(false);

		if(gridItems.Count > MaxGridItems)
			rightArrow.gameObject.SetActive(true);

		UpdateGrid();
	}

	private void OnRightArrowClick()
	{
		currentSlide++;
		
		// With 9 items, slide 1 keeps the right arrow because 9 > 8, and slide 2 hides it because
		// 9 ≤ 12.
		if(gridItems.Count <= MaxGridItems * (currentSlide + 1))
			rightArrow.gameObject.SetActive(false);
		
		leftArrow.gameObject.SetActive(true);

		UpdateGrid();
	}

	private void UpdateGrid()
	{
		// hide all items
		for(int i = 0; i < gridItems.Count; i++)
		{
			gridItems [i].SetActive (false);
		}

		// compute last item in active slide
		int currentActiveItem = MaxGridItems * (currentSlide + 1);
		// The end index is clamped to the item count, so with 9 items slide 2 shows only index 8.
		currentActiveItem = currentActiveItem > gridItems.Count ? gridItems.Count : currentActiveItem;

		// show active slide items
		for (int i = MaxGridItems * currentSlide; i < currentActiveItem; i++)
		{ 
			gridItems[i].SetActive(true);
		}
	}
}
